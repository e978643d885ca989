// Stand-in for the engine's standard-assets auto camera: the rig eases towards its target's position.
using UnityEngine;

public class AutoCam : PivotBasedCameraRig
{
	public float MoveSpeed = 3f;

	protected override void FollowTarget(float deltaTime)
	{
		transform.position = Vector3.Lerp(transform.position, m_Target.position, MoveSpeed * deltaTime);
	}
}
