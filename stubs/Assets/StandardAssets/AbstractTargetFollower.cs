// Stand-in for the engine's standard-assets camera base: follows its target each frame.
using UnityEngine;

public abstract class AbstractTargetFollower : MonoBehaviour
{
	protected Transform m_Target;

	protected abstract void FollowTarget(float deltaTime);

	void LateUpdate()
	{
		if (m_Target)
			FollowTarget(Time.deltaTime);
	}

	public void SetTarget(Transform newTransform)
	{
		m_Target = newTransform;
	}
}
