/*
 * Loads a scene by name through the engine's scene manager.
 */
using UnityEngine.SceneManagement;

public static class CustomLevelLoader {

	public static void LoadLevel (string name) {
		SceneManager.LoadScene (name);
	}
}
