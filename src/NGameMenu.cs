/*
 * Keeps the battle menu's state on the last awoken instance; the button and result handlers only
 * set it, and None is another name for Normal.
 */
using UnityEngine;

public class NGameMenu : MonoBehaviour {

	public enum NGameMenuState { Normal, None = Normal, Pause, Win, Loss }

	public static NGameMenu Instance;
	public NGameMenuState State;

	void Awake () {
		Instance = this;
	}

	public void OnPauseButton_Click () { State = NGameMenuState.Pause; }
	public void OnPlayBackButton_Click () { State = NGameMenuState.Normal; }
	public void OnWon () { State = NGameMenuState.Win; }
	public void OnLost () { State = NGameMenuState.Loss; }
}
