// Stand-in for the engine's standard-assets car controller: a small kinematic car that turns and moves its own transform.
using UnityEngine;

public class CarController : MonoBehaviour
{
	public float MaxSpeed = 10f;
	public float Acceleration = 1f;
	public float TurnSpeed = 90f;

	public float CurrentSpeed { get; private set; }

	// accel (0..1) drives forward; a negative footbrake (down to -1) brakes, then reverses.
	public void Move(float steering, float accel, float footbrake, float handbrake)
	{
		float throttle = Mathf.Clamp(accel, 0f, 1f) + Mathf.Clamp(footbrake, -1f, 0f);
		float target = handbrake > 0f ? 0f : throttle * MaxSpeed;
		CurrentSpeed = Mathf.Lerp(CurrentSpeed, target, Acceleration * Time.deltaTime);
		transform.Rotate(new Vector3(0f, steering * TurnSpeed * Time.deltaTime * CurrentSpeed / MaxSpeed, 0f));
		transform.position += transform.forward * CurrentSpeed * Time.deltaTime;
	}
}
