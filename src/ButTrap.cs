/*
 * Springs the trap once when the tagged player comes within 10 units. It enables and restarts the
 * TweenPosition, spawns particles at ground level, plays a sound and destroys itself five seconds
 * later.
 */
using UnityEngine;

public class ButTrap : MonoBehaviour {
    float distanceToPlayer = float.MaxValue;
    Transform target;
    public GameObject DestroyParticles;
    TweenPosition TP;
    

    // Use this for initialization
    void Start () {
        // The distance is refreshed every 0.1 s rather than every frame. Until the first check it
        // stays at float.MaxValue, so Update cannot fire early.
        InvokeRepeating("CheckDist", 0, 0.1f);
        target = GameObject.FindGameObjectWithTag("Player").transform;
        TP = GetComponent<TweenPosition>();
        // This point keeps the trap's x and z but sits at height 0.
        spawnPoint = new Vector3(transform.position.x,0, transform.position.z);
    }
	void CheckDist()
    {
        distanceToPlayer = Vector3.Distance(transform.position, target.position);
    }
    Vector3 spawnPoint;
    bool fired;
	// Update is called once per frame
	void Update () {
        // fired makes the trap fire only once.
        if (distanceToPlayer < 10&&!fired)
        {
            TP.enabled = true;
            TP.ResetToBeginning();
            fired = true;

            Instantiate(DestroyParticles, spawnPoint, Quaternion.identity);
            SoundPlayer.Instance.Play("14drill_out", 0.1f);
            Destroy(gameObject, 5);
        }
    }
}
