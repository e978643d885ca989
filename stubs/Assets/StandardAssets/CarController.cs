// Stand-in for the engine's standard-assets car controller: a small kinematic car that turns and moves its own transform,
// and, given a Length, is solid: it stops short (half its Length from its pivot) of any collider in its way but its own.
using UnityEngine;

public class CarController : MonoBehaviour
{
	public float MaxSpeed = 10f;
	public float Acceleration = 1f;
	public float TurnSpeed = 90f;
	public float Length;

	public float CurrentSpeed { get; private set; }

	// accel (0..1) drives forward; a negative footbrake (down to -1) brakes, then reverses.
	public void Move(float steering, float accel, float footbrake, float handbrake)
	{
		float throttle = Mathf.Clamp(accel, 0f, 1f) + Mathf.Clamp(footbrake, -1f, 0f);
		float target = handbrake > 0f ? 0f : throttle * MaxSpeed;
		CurrentSpeed = Mathf.Lerp(CurrentSpeed, target, Acceleration * Time.deltaTime);
		transform.Rotate(new Vector3(0f, steering * TurnSpeed * Time.deltaTime * CurrentSpeed / MaxSpeed, 0f));
		float step = CurrentSpeed * Time.deltaTime;
		if (Length > 0f && Physics.Raycast(transform.position, transform.forward * (step < 0f ? -1f : 1f), out var hit, Mathf.Abs(step) + Length / 2f) && hit.collider.GetComponentInParent<CarController>() != this)
			CurrentSpeed = 0f;
		else
			transform.position += transform.forward * step;
	}
}
