using UnityEngine;

public class MyLifeTimeDestroy : MonoBehaviour {

    public float LifeTime = 3;

	// Use this for initialization
	void Start () {
        // The whole object is destroyed LifeTime seconds after it starts.
        Destroy(this.gameObject, LifeTime);

	}
	
}
