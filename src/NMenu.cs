/*
 * Keeps the last awoken instance and a state whose only value is Normal.
 */
using UnityEngine;

public class NMenu : MonoBehaviour {

	public enum NMenuState { Normal }

	public static NMenu Instance;
	public NMenuState State;

	void Awake () {
		Instance = this;
	}
}
