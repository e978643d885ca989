/*
 * Shared base for the test classes here. The constructor resets static game and platform state:
 * engine, prefs, purchase listing and payment flag, a fixed random seed, platform and
 * reachability, and the battle start flag. Dispose then fails the test if the engine logged any
 * exception. The static helpers compose objects: Obj creates a named, tagged and parented object,
 * Add reuses or adds a component and applies a setter, and the UI helpers add a RectTransform
 * first. Battle assembles every object the battle scripts look up. Load registers a builder under
 * a scene name, loads that scene and runs one frame.
 */
using System;
using System.Linq;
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
		// With pays false, purchases report failure until a test sets it to true.
		UnityPurchasing.pays = false;
		// A fixed seed makes random draws repeat identically from run to run.
		UnityEngine.Random.generator = new System.Random(7);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// StartBattle is static, so it keeps its value across tests unless it is reset here.
		WinLost.StartBattle = false;
	}

	/// <summary>
	/// Runs after every test. Any exception in Engine.exceptions fails the test even if all its
	/// asserts passed.
	/// </summary>
	public virtual void Dispose() => Assert.Empty(Engine.exceptions);

	/// <summary>Builds the scene with build, loads it, and runs its first frame.</summary>
	protected static void Load(Action build, string scene = "game2")
	{
		// The builder must be registered before LoadScene so the load can find it by name. The
		// following Frame lets the scene's first update run before the test asserts on it.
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
		// An existing component of type T is reused, so a second Add on the same object configures
		// that instance instead of adding another one.
		var c = go.GetComponent<T>() ?? go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>
	/// The new object is named after the type, so Add&lt;AudioFader&gt;() creates an object called
	/// "AudioFader".
	/// </summary>
	protected static T Add<T>(Action<T> set = null, string tag = null) where T : Component => Add(Obj(typeof(T).Name, tag), set);

	/// <summary>
	/// The UI helpers create their object with a RectTransform already on it.
	/// </summary>
	protected static Text Label(string name = "label") => Add<Text>(Obj(name, null, null, typeof(RectTransform)));
	protected static Image Picture(string name = "image") => Add<Image>(Obj(name, null, null, typeof(RectTransform)));
	protected static Slider Bar(string name = "slider") => Add<Slider>(Obj(name, null, null, typeof(RectTransform)));
	/// <summary>
	/// Every sprite is 200 by 100. The tests tell sprites apart only by name or by reference.
	/// </summary>
	protected static Sprite Art(string name) => new Sprite(name, new Rect(0, 0, 200, 100));
	protected static GameObject[] Objs(int count, bool active = true)
	{
		var all = new GameObject[count];
		// Passing active false lets a test check that a script switches these objects on.
		for (int i = 0; i < count; i++) { all[i] = Obj("obj" + i); all[i].SetActive(active); }
		return all;
	}

	protected static BoxCollider Box(string tag, Vector3 position, GameObject parent = null)
	{
		// The tag is also used as the object's name.
		var box = Add<BoxCollider>(Obj(tag, tag, parent));
		box.transform.position = position;
		return box;
	}

	static readonly string[] sounds = { "321", "win", "lose", "9success", "r2d2_death", "crash_car", "crash_barrier", "debris2", "debris3", "What", "Ah", "How", "Oh no" };

	/// <summary>Adds the objects a battle scene holds for its scripts (sound, menus, stats, win/loss on playerHp, 23 achievements, 20 levels, ads, 5 DPS slots).</summary>
	protected static WinLost Battle(ArmorBeh playerHp = null)
	{
		// Each sound name becomes a one-second clip on the SoundPlayer.
		Add<SoundPlayer>(s => s.Clips = Array.ConvertAll(sounds, n => new AudioClip(n, 1)));
		Add<NGameMenu>(); Add<PlatformController>(); Add<AdController>();
		Add<GlobalStats>(g => g.EnemysCounter = Label("enemies"));
		var popup = Add<TweenScale>(Obj("popup", null, null, typeof(Image)));
		popup.gameObject.SetActive(false);
		// The achievement popup starts inactive, and 23 achievement sprites are built to match the
		// 23 achievement slots given to WinLost.
		Add<AchivEvents>(a => { a.MainAchivWindow = Objs(1, false)[0]; a.MainEvent = popup; a.OkImage = Add<TweenScale>(Obj("ok")); a.AllAchiv = Enumerable.Range(0, 23).Select(i => Art("achiv" + i)).ToArray(); a.Discription = Label("discription"); });
		Add<LevelLoader>(l => { l.Levels = Objs(20, false); l.UltimateButton = Obj("ultimate"); });
		var dps = Add<DPSmeter>(d => { d.BotsDps = new float[5]; d.Sliders = new Slider[5]; });
		// One slider per DPS slot, plus one label per slot parented under the meter.
		for (int i = 0; i < 5; i++) { dps.Sliders[i] = Bar(); Label().transform.parent = dps.transform; }
		// A player armour with 100 hp and no armour parts is made only when the caller passes
		// none.
		playerHp ??= Add<ArmorBeh>(a => { a.Player = true; a.MaxHp = 100; a.Armor = new GameObject[0]; });
		// Win and lose splashes start inactive.
		UTweenAlpha Splash() { var go = Obj("splash"); go.SetActive(false); return Add<UTweenAlpha>(go); }
		return Add<WinLost>(w =>
		{
			w.PlayerHp = playerHp; w.TimeTostartLabel = Label("timeToStart"); w.DiePlayer = Engine.Prefab("diePlayer");
			w.WinSplash = Splash(); w.LoseSplash = Splash(); w.LoseImage = Picture(); w.LosesSprites = new[] { Art("lose") };
			w.WinImage = Picture(); w.WinsSprites = new[] { Art("win") }; w.LeftTutor = Obj("leftTutor"); w.RightTutor = Obj("rightTutor");
			w.Achivments = Objs(23, false); w.AchivmentsReleased = new int[23]; w.WinsContainers = Objs(6, false);
			w.EnterBattle = Objs(1, false)[0]; w.EnterGarage = Objs(1, false)[0]; w.SilverRevard = Label("silver");
		});
	}
}
