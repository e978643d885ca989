/*
 * Returns the object to RestartPos whenever its height leaves the range -6 to 15, and holds its
 * Rigidbody kinematic for 0.1 s after the move.
 */
using UnityEngine;

public class BallReset : MonoBehaviour
{
    public Transform RestartPos;
    public Rigidbody RB;

	void Start ()
    {
		
	}
	
	
	void Update ()
    {
		if (transform.position.y < -6f || transform.position.y > 15)
        {
            SetRestart();
        }
	}

    public void SetRestart()
    {
        transform.position = RestartPos.position;
        RB.isKinematic = true;
        Invoke("ResetRb", 0.1f);
    }

    void ResetRb()
    {
        RB.isKinematic = false;
    }
}
