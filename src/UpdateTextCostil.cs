using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks the Text dirty every frame, forcing it to rebuild.
/// </summary>
public class UpdateTextCostil : MonoBehaviour
{
    bool stop = false;
    Text thisText;

    // Use this for initialization
    void Start ()
    {
        thisText = GetComponent<Text>();
    }
	
    void UpdateText()
    {
        
    }

	// Update is called once per frame
	void Update ()
	{
	    thisText.SetAllDirty();
    }
}
