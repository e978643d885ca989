using UnityEngine;

/// <summary>
/// Self-destructs after DestroyAfter seconds.
/// </summary>
public class ElectrodsBeh : MonoBehaviour {

    public Transform[] Bones;
    public float DestroyAfter = 10;
    // Use this for initialization
    void Start()
    {
        Destroy(this.gameObject, DestroyAfter);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
