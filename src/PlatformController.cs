using UnityEngine;

public class PlatformController : MonoBehaviour {
    public static PlatformController Instance;


    /// <summary>
    /// Always false after Awake, whatever the inspector holds.
    /// </summary>
    public bool HightQuality;

    private void Awake()
    {
        Instance = this;
        HightQuality = false;
    }
	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {

    }
}
