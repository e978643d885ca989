/*
 * Drops a Mina prefab at its own position each time a countdown runs out, then restarts it from
 * Delay; the first drop comes after 5 s whatever Delay is.
 */
using UnityEngine;

public class BotMina : MonoBehaviour {

    public GameObject Mina;

    public float Delay = 5f;
    float curDelay = 5f;

    // Use this for initialization
    void Start () {
		
	}
	
	void FixedUpdate () {

        if (curDelay > 0f)
        {
            curDelay -= Time.deltaTime;
        }
        else
        {
            Instantiate(Mina, transform.position, Quaternion.identity);

            curDelay = Delay;
        }

	}
}
