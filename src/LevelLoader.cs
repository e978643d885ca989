/*
 * Activates the single level chosen by the SelectedLevel preference after hiding every non-null
 * entry in Levels. Awake reads that choice and logs a level start, so other components can use
 * selectedLevel in their Start.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

	public static LevelLoader Instance;

	[TooltipAttribute("Set your level size in this array")]
	public GameObject[] Levels;
	[TooltipAttribute("Change this parameter to load different levels")]
	public int selectedLevel;

	public GameObject UltimateButton;

    private void Awake()
    {
		Instance = this;
		selectedLevel = PlayerPrefsHelper.GetInt ("SelectedLevel", 0);

		AnalytiAll.EventManager.StartLevel ("Level #" + selectedLevel, "ok");
    }

    // Use this for initialization
    void Start () {
		for (int i = 0; i < Levels.Length; i++) {
			if (Levels [i] != null) {
				Levels [i].SetActive (false);
			}
		}
			
			// selectedLevel must index a non-null entry in Levels.
			Levels [selectedLevel].SetActive (true);

		if (selectedLevel != 0) {
			UltimateButton.SetActive (true);
		} else {
			UltimateButton.SetActive (false);
		}
			// Loading level 19 completes achievement 22 in one call, since progress 10 reaches the
			// threshold.
			if (selectedLevel == 19 && !AchivEvents.Instance.complateAchiv[22]) {
				
				AchivEvents.Instance.EnableAchivEvent (22, 10);
			}
			CDebug.Log (selectedLevel);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
