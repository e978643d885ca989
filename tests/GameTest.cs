using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine with no saved prefs, and builds its scene as a scene file would hold it.</summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.Use(null);
		UnityPurchasing.listing.Clear();
		UnityPurchasing.pays = false;
		UnityEngine.Random.generator = new System.Random(7);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		WinLost.StartBattle = false;
	}

	public virtual void Dispose() => Assert.Empty(Engine.exceptions);

	/// <summary>Builds the scene with build, loads it, and runs its first frame.</summary>
	protected static void Load(Action build, string scene = "game2")
	{
		Engine.Register(scene, build);
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}

	protected static GameObject Obj(string name = "obj", string tag = null, GameObject parent = null, params Type[] types)
	{
		var go = new GameObject(name, types);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		var c = go.GetComponent<T>() ?? go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	protected static T Add<T>(Action<T> set = null, string tag = null) where T : Component => Add(Obj(typeof(T).Name, tag), set);

	protected static Text Label(string name = "label") => Add<Text>(Obj(name, null, null, typeof(RectTransform)));
	protected static Image Picture(string name = "image") => Add<Image>(Obj(name, null, null, typeof(RectTransform)));
	protected static Slider Bar(string name = "slider") => Add<Slider>(Obj(name, null, null, typeof(RectTransform)));
	protected static Sprite Art(string name) => new Sprite(name, new Rect(0, 0, 200, 100));
	protected static GameObject[] Objs(int count, bool active = true)
	{
		var all = new GameObject[count];
		for (int i = 0; i < count; i++) { all[i] = Obj("obj" + i); all[i].SetActive(active); }
		return all;
	}

	protected static BoxCollider Box(string tag, Vector3 position, GameObject parent = null)
	{
		var box = Add<BoxCollider>(Obj(tag, tag, parent));
		box.transform.position = position;
		return box;
	}
}
