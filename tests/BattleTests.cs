/*
 * Builds battle scenes in code and drives them with Engine.Run for seconds or Engine.Frame for
 * single frames, then checks component state, saved PlayerPrefs, played sounds and spawned clones.
 * Car, Bot, Armour and Weapon compose each scene. Bot and Armour read the fx prefab and camera rig
 * that Arena stores in static fields, so every scene callback here calls Arena before them. Each
 * test hands such a callback to Load, and some load a second scene to check another case.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
	/// <summary>
	/// Set by each Arena call and read by Bot and Armour; being static, they hold the last arena's
	/// objects until Arena runs again.
	/// </summary>
	static GameObject fx;
	static AutoCam cam;

	static GameObject Car(string tag, Vector3 at, float yaw = 0, bool player = false)
	{
		// Named and tagged alike, so FindGameObjectWithTag("Player") finds the player's car.
		var car = Obj(tag, tag, null, typeof(Rigidbody), typeof(CarUserControl));
		car.transform.position = at;
		car.transform.eulerAngles = new Vector3(0, yaw, 0);
		// Only the player's car follows the stick; a bot's CarUserControl stays off unless shocker
		// hypnosis turns it on, as the weapon test checks.
		car.GetComponent<CarUserControl>().enabled = player;
		return car;
	}

	/// <summary>
	/// Every bot shares the arena's fx prefab for all its death effects and uses the arena's rig as
	/// SwapTargetCamera; set runs last, so a test can override any of these.
	/// </summary>
	static BotControl Bot(Vector3 at, float yaw = 0, Action<BotControl> set = null) =>
		Add<BotControl>(Car("Bot", at, yaw), b => { b.NormalBot = true; b.DieBot = b.DieBotLow = b.BossDestroy = fx; b.SwapTargetCamera = cam; set?.Invoke(b); });

	/// <summary>
	/// Adds an ArmorCollider box under the car, raised by up and turned with the car, with no
	/// damage-state objects by default. With body set it becomes body armour with four smoke
	/// systems: the tests read the first three as damage states and the fourth as the fire.
	/// </summary>
	static ArmorBeh Armour(Component car, float hp, bool body = false, Action<ArmorBeh> set = null, float up = 0)
	{
		var box = Box("ArmorCollider", car.transform.position + Vector3.up * up, car.gameObject).gameObject;
		box.transform.rotation = car.transform.rotation;
		return Add<ArmorBeh>(box, a =>
		{
			a.MaxHp = hp; a.Armor = new GameObject[0]; a.BotController = car.GetComponent<BotControl>();
			a.ChangeParticles = a.ChangeParticlesLow = a.DestroyParts = a.DestroyPartsLow = a.DestroyPart = fx;
			// Each armour gets the slider prefab as its enemy bar; the armour test finds its copy
			// under MainCanvas and expects it gone once that armour dies.
			a.EnemyBar = Engine.Prefab("bar", typeof(RectTransform), typeof(Slider));
			if (body) { a.ArmorType = ArmorBeh.enArmorType.body; a.BodyParticles = Enumerable.Range(0, 4).Select(i => Add<ParticleSystem>(Obj("smoke", null, box))).ToArray(); }
			set?.Invoke(a);
		});
	}

	static T Weapon<T>(Component car, Vector3 at, Action<T> set = null) where T : Component
	{
		// Named after the weapon type, so GameObject.Find("Mace") or Find("MinaBeh") can reach it;
		// at is a world position, and the weapon faces the same way as its car.
		var w = Obj(typeof(T).Name, null, car.gameObject, typeof(WeaponsDamage));
		w.transform.position = at;
		w.transform.rotation = car.transform.rotation;
		// MainCheck is the weapon's own object; Hit switches this WeaponsDamage on and off to fire
		// for a set number of frames.
		w.GetComponent<WeaponsDamage>().MainCheck = w;
		return Add(w, set);
	}

	/// <summary>A battle scene with the player's car (two plates on top, the body given), canvas, camera rig, armour GUI.</summary>
	static ArmorBeh Arena(float hp = 100, Action<ArmorBeh> set = null)
	{
		fx = Engine.Prefab("fx");
		Obj("canvas", "MainCanvas");
		cam = Add<AutoCam>(Obj("rig"), c => c.MoveSpeed = 100);
		var eye = Add<Camera>(Obj("camera", "MainCamera", Obj("pivot", null, cam.gameObject)));
		var car = Car("Player", Vector3.zero, 0, true);
		var plates = Obj("armour set", null, car);
		// Two 100-hp plates at heights 1 and 2 go under one armour set, which the GUI below takes
		// as its only armour group.
		foreach (var up in new[] { 1, 2 }) Armour(plates.transform, 100, up: up);
		// The body armour becomes the car's second child, after the plate set; the bot test relies
		// on this order through player.GetChild(1).
		var body = Armour(car.transform, hp, true, a => { a.Player = true; a.PlayerHealth = Bar(); a.SliderImage = Picture(); a.ArmorStateIcon = Objs(3); set?.Invoke(a); });
		Add<ArmorStateGui>(g =>
		{
			g.ArmorsImage = new[] { Picture(), Picture() }; g.AllArmors = new[] { plates }; g.Body = body; g.Errors = new[] { Label(), Label() };
			g.CameraErrorEffect = Add<CameraFilterPack_TV_Chromatical>(eye.gameObject); g.MainTitle = Label(); g.Initialize = Label();
			g.Normal = Color.white; g.Yellow = new Color32(255, 255, 0, 255); g.Red = Color.red;
			Add<AudioSource>(g.gameObject);
		});
		Battle(body);
		return body;
	}

	/// <summary>
	/// Counts the one-shot plays of a clip name on the SoundPlayer's AudioSource, so each play adds
	/// one.
	/// </summary>
	static int Played(string clip) => SoundPlayer.Instance.GetComponent<AudioSource>().oneShots.Count(s => s.clip.name == clip);
	/// <summary>
	/// Counts untagged objects with one name, which is how the tests count spawned copies such as
	/// effects, mines, nails and foam.
	/// </summary>
	static int Clones(string name) => GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name == name);

	[Fact]
	public void LevelLoaderShowsTheSavedLevelAndUltimateAndGrantsAchievement22OnLevel19()
	{
		// Level 19 must release achievement 22 and show the Ultimate button; level 0 must do
		// neither.
		foreach (var level in new[] { 19, 0 })
		{
			PlayerPrefs.SetInt("SelectedLevel", level);
			// Levels[7] is emptied, and the check below skips null slots while still expecting
			// only the saved level to be active.
			Load(() => { Battle(); Add<LevelLoader>(GameObject.Find("LevelLoader"), l => l.Levels[7] = null); });
			var loader = LevelLoader.Instance;
			Assert.Equal(new[] { level }, Enumerable.Range(0, 20).Where(i => loader.Levels[i] != null && loader.Levels[i].activeSelf));
			Assert.Equal(level != 0, loader.UltimateButton.activeSelf);
			Assert.Equal(level == 19 ? 2 : 0, WinLost.Instance.AchivmentsReleased[22]);
			// The count saved on level 19 stays at 10 through the level-0 load.
			Assert.Equal(10, PlayerPrefs.GetInt("achivNumber22"));
		}
	}

	[Fact]
	public void BattleCountsDownThenAWinPaysAndLeadsOnAndALossPays()
	{
		int ads = 0, built = 0;
		Action ad = () => ads++;
		AMEvents.Ad.Interstitial.Impression += ad;
		BotControl bot = null;
		// built counts scene builds. From the second build on, when the battle is entered again,
		// WinLost has no countdown label, so the countdown must run without one.
		Load(() => { Arena(); if (built++ > 0) Add<WinLost>(GameObject.Find("WinLost"), w => w.TimeTostartLabel = null); bot = Bot(new Vector3(0, 0, 10)); });
		var label = WinLost.Instance.TimeTostartLabel;
		// At 3.4 s the label already reads 0 but the battle has not begun; by 3.6 s it has started
		// and the label is hidden.
		Engine.Run(3.4f);
		Assert.False(WinLost.StartBattle);
		Assert.Equal("0", label.text);
		Engine.Run(0.2f);
		Assert.True(WinLost.StartBattle);
		Assert.False(label.enabled);

		bot.Die = true;
		Engine.Run(7);
		Assert.True(WinLost.Instance.WinSplash.gameObject.activeSelf);
		Assert.True(WinLost.Instance.EnterBattle.activeSelf);
		Assert.Equal(NGameMenu.NGameMenuState.Win, NGameMenu.Instance.State);
		Assert.Equal(new[] { 1, 1, 250, 51, 2 }, new[] { "PlayerStage", "SelectedLevel", "SilverMoney", "ArmorPersent", "ComplateLevel0" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal(1, Played("win"));
		Assert.Equal(1, ads);

		WinLost.Instance.OnEnterBattleClick();
		Engine.Frame();
		Assert.Equal(1, LevelLoader.Instance.selectedLevel);
		Engine.Run(4);
		// A CurHp of 5 loses the second battle within 1.1 s.
		WinLost.Instance.PlayerHp.CurHp = 5;
		Engine.Run(1.1f);
		// Unsubscribe before asserting, since a failing assert would otherwise leave this handler
		// on the static event for later tests.
		AMEvents.Ad.Interstitial.Impression -= ad;
		Assert.Equal(1, Played("lose"));
		// The loss adds 150 silver to the 250 from the win, 400 in all, and raises ArmorPersent by
		// 100, from 51 to 151.
		Assert.Equal(400, GlobalStats.Instance.Silver);
		Assert.Equal(151, PlayerPrefs.GetInt("ArmorPersent"));
		Assert.True(WinLost.Instance == null);
		Assert.Equal(1, Clones("diePlayer"));
		// One interstitial impression for each result, the win and the loss.
		Assert.Equal(2, ads);
	}

	[Fact]
	public void WinsRaiseTheStageOnlyOnTheFirstClearOfEachLevelAndLeadToTheGarage()
	{
		// An empty menu scene, so that loading the garage has a scene to go to.
		Engine.Register("menu", () => { });
		// Clearing levels 1 to 3 raises the stage to 2, 3 and 4, and replaying level 1 keeps it at
		// 4. next is the level selected afterwards, and -1 allows any of 0 to 3.
		foreach (var (level, stage, next) in new[] { (1, 2, 2), (2, 3, 3), (3, 4, -1), (1, 4, 2) })
		{
			PlayerPrefs.SetInt("SelectedLevel", level);
			// No bot is built, so each 7 s run ends in a win.
			Load(() => Battle());
			Engine.Run(7);
			Assert.Equal(stage, PlayerPrefs.GetInt("PlayerStage"));
			Assert.True(WinLost.Instance.EnterGarage.activeSelf && !WinLost.Instance.EnterBattle.activeSelf);
			WinLost.Instance.OnEnterBattleClick();
			Assert.Equal("menu", Application.loadedLevelName);
			Assert.InRange(PlayerPrefs.GetInt("SelectedLevel"), next < 0 ? 0 : next, next < 0 ? 3 : next);
		}
		Assert.Equal(new[] { 1, 2 }, new[] { "OpenedArmor", "colorOpen" }.Select(k => PlayerPrefs.GetInt(k)));
	}

	[Fact]
	public void GameMenuPausesAndResumesOpensTheShopShowsTheLossAndGoesToTheMenu()
	{
		GameMenuControl menu = null;
		PlayerPrefs.SetInt("ComplateLevel0", 2);
		Engine.Register("menu", () => { });
		// The same builder serves both loads below; menu is reassigned on each load, so it always
		// points at the current scene's control.
		Action battle = () => { Arena(); Bot(new Vector3(0, 0, 10)); menu = Add<GameMenuControl>(m => { m.PausePanel = Obj("pause"); m.UserControll = Obj("stick"); m.WinContainer = Obj("won"); m.LoseContainer = Obj("lost"); m.ShopWindow = Obj("shop"); m.Normals = Obj("offers"); }); };
		Load(battle);
		var game = NGameMenu.Instance;
		game.OnPauseButton_Click();
		Engine.Frame();
		float countdown = WinLost.Instance.TimeToStart;
		Engine.Run(1);
		Assert.Equal(countdown, WinLost.Instance.TimeToStart);
		Assert.Equal(0, Time.timeScale);
		Assert.True(menu.PausePanel.activeSelf && !menu.UserControll.activeSelf);
		game.OnPlayBackButton_Click();
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.True(!menu.PausePanel.activeSelf && menu.UserControll.activeSelf && !menu.LoseContainer.activeSelf);

		// With no internet the shop still opens, showing the plain offers panel.
		Application.internetReachability = NetworkReachability.NotReachable;
		menu.OnShopButtonClick();
		Engine.Frame();
		Assert.True(menu.ShopWindow.activeSelf && !menu.UserControll.activeSelf && menu.Normals.activeSelf);
		Assert.Equal(0, Time.timeScale);
		menu.OnBackButtonClick();
		Engine.Frame();
		Assert.True(!menu.ShopWindow.activeSelf && menu.UserControll.activeSelf);
		Assert.Equal(1, Time.timeScale);

		WinLost.Instance.PlayerHp.CurHp = 5;
		Engine.Run(0.6f);
		Assert.Equal(NGameMenu.NGameMenuState.Loss, game.State);
		Assert.True(menu.LoseContainer.activeSelf && !menu.UserControll.activeSelf && !menu.WinContainer.activeSelf);
		menu.OnMenuButtonClick();
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("SkipMainMenu"));
		Assert.Equal(1, PlayerPrefs.GetInt("GirlTutor"));

		// The second scene checks that leaving for the menu from pause restores timeScale to 1.
		Load(battle);
		NGameMenu.Instance.OnPauseButton_Click();
		Engine.Frame();
		menu.OnMenuButtonClick();
		Assert.Equal(("menu", 1f), (Application.loadedLevelName, Time.timeScale));
	}

	[Fact]
	public void PlayerCarFollowsTheStickOnlyWhileTheBattleRuns()
	{
		Load(() => { Arena(); Bot(new Vector3(0, 0, 50)); });
		var car = GameObject.FindGameObjectWithTag("Player").GetComponent<CarController>();
		Input.axes["Vertical"] = 0.3f;
		Input.axes["Horizontal"] = 1;
		// Nothing moves during the 3.4 s countdown, even with the stick held.
		Engine.Run(3.4f);
		Assert.Equal(Vector3.zero, car.transform.position);
		Engine.Run(1);
		Assert.InRange(car.CurrentSpeed, 4, 6);
		Assert.True(car.transform.position.z > 1);
		// Horizontal 1 at 0.3 throttle turns the car by between 2° and 10° in its first second.
		Assert.InRange(car.transform.eulerAngles.y, 2, 10);
		Input.axes["Vertical"] = -0.8f;
		Engine.Run(3);
		Assert.True(car.CurrentSpeed < -1);
		NGameMenu.Instance.OnPauseButton_Click();
		float speed = car.CurrentSpeed, yaw = car.transform.eulerAngles.y;
		Engine.Run(1);
		// After pausing, the yaw holds while speed only decays, falling in 1 s to between a fifth
		// and a half of its value.
		Assert.InRange(car.CurrentSpeed / speed, 0.2f, 0.5f);
		Assert.Equal(yaw, car.transform.eulerAngles.y, 3);

		Load(() =>
		{
			// Arena returns the body armour, so its parent is the player's car; the player's car
			// and the parked car both go under one level object.
			var driven = Arena().transform.parent;
			Bot(new Vector3(0, 0, 50));
			var parked = Car("Bot", new Vector3(0, 0, 8));
			Box("ArmorCollider", parked.transform.position, parked);
			var level = Obj("level");
			foreach (var c in new[] { parked.transform, driven }) c.parent = level.transform;
		});
		car = GameObject.FindGameObjectWithTag("Player").GetComponent<CarController>();
		car.Length = 2;
		(Input.axes["Vertical"], Input.axes["Horizontal"]) = (1, 0);
		Engine.Run(8);
		// Full throttle toward the parked bot at z 8 must stop the car short of it, between z 5.5
		// and 6.5.
		Assert.InRange(car.transform.position.z, 5.5f, 6.5f);
	}

	[Fact]
	public void AchievementProgressAddsUpAndTheCompletedOneShowsItsDescription()
	{
		// A saved count of 10 makes the load below treat achievement 3, and only it, as completed.
		PlayerPrefs.SetInt("achivNumber3", 10);
		Load(() => { Arena(); Bot(new Vector3(0, 0, 10)); });
		var achiv = AchivEvents.Instance;
		Assert.Equal(new[] { 3 }, Enumerable.Range(0, 23).Where(i => achiv.complateAchiv[i]));
		// 6 of 10 does not complete achievement 13; adding 4 below makes 10, which achivNumber13
		// then holds.
		achiv.EnableAchivEvent(13, 6);
		Assert.False(achiv.MainAchivWindow.activeSelf || achiv.complateAchiv[13]);
		foreach (var (n, text) in new[] { (13, "Drive over a mine."), (21, "Hypnotize an enemy robot with the shocker gun.") })
		{
			achiv.EnableAchivEvent(n, n == 13 ? 4 : 10);
			Engine.Frame();
			Assert.True(achiv.MainAchivWindow.activeSelf && achiv.MainEvent.gameObject.activeSelf && achiv.complateAchiv[n]);
			Assert.Equal("achiv" + n, achiv.MainEvent.GetComponent<Image>().sprite.name);
			Assert.Equal(text, achiv.Discription.text);
			Assert.Equal(2, WinLost.Instance.AchivmentsReleased[n]);
			// The window closes within 3 s, before the next achievement is shown.
			Engine.Run(3);
			Assert.False(achiv.MainAchivWindow.activeSelf || achiv.MainEvent.gameObject.activeSelf);
		}
		Assert.Equal(10, PlayerPrefs.GetInt("achivNumber13"));
		Assert.Equal(2, Played("9success"));
	}

	[Fact]
	public void BotsSenseArmourAheadRetargetPastADestroyedBotAndABossHandsTheCameraBack()
	{
		BotControl a = null, boss = null, c = null, d = null;
		Load(() =>
		{
			Arena();
			// The boss's ray starts at its nose, z 0.6, and an untagged box stands at z 1.5, so
			// the boss senses an obstacle that is not the player.
			boss = Bot(new Vector3(10, 0, 0), 0, b => { b.Boss = true; b.RayStartPoint = Obj("nose", null, b.gameObject).transform; });
			boss.RayStartPoint.position = new Vector3(10, 0, 0.6f);
			Box("Untagged", new Vector3(10, 0, 1.5f));
			c = Bot(new Vector3(-10, 0, 0));
			d = Bot(new Vector3(20, 0, 0));
			// A box tagged Ball in front of d must not count as an obstacle, as !d.OtherCollider
			// checks.
			Box("Ball", new Vector3(20, 0, 1.5f));
			// a stands 2 units from the player's car and faces it, since yaw 180 points along -z.
			a = Bot(new Vector3(0, 0, 2), 180);
			Add<BotsLevelNormal>(a.gameObject, n => n.TargetsBots = new[] { c.transform, boss.transform });
			foreach (var bot in new[] { a, boss, c, d }) Armour(bot, 100);
		});
		var ai = a.GetComponent<BotsLevelNormal>();
		var player = GameObject.FindGameObjectWithTag("Player").transform;
		Engine.Frame();
		Assert.True(a.NearPlayer && a.OtherCollider);
		Assert.Same(player.GetChild(1).GetComponent<Collider>(), a.CurObstacle);
		Assert.True(boss.OtherCollider && !boss.NearPlayer && !d.OtherCollider);
		Assert.Same(c.transform, ai.target);
		Assert.Equal(4, GlobalStats.Instance.Enemys);

		c.Die = true;
		Engine.Frame();
		// The dead bot is dropped as the target on the next frame; within 7 s the AI takes the
		// next entry in TargetsBots, the boss.
		Assert.True(c == null && ai.target == null);
		Engine.Run(7);
		Assert.Same(boss.transform, ai.target);
		Assert.Equal(3, GlobalStats.Instance.Enemys);

		// The camera holds on the dead boss for 3 s. The enemy count falls only when the boss
		// object goes, by 4 s, and then the camera returns to the player.
		boss.Die = true;
		Engine.Run(3);
		Assert.Equal(boss.transform.position, cam.transform.position);
		Assert.Equal(3, GlobalStats.Instance.Enemys);
		Engine.Run(1);
		Assert.True(boss == null);
		Assert.Equal(player.position, cam.transform.position);
		Assert.Equal(2, GlobalStats.Instance.Enemys);
		Assert.Equal(2, Clones("fx"));
		Assert.Equal(4, PlayerPrefs.GetInt("achivNumber3"));
		Engine.Run(5);
		d.Die = true;
		Engine.Frame();
		Assert.True(d == null);
		Assert.Equal(4, PlayerPrefs.GetInt("achivNumber3"));
	}

	[Fact]
	public void RaceBotsTakeTheCheckpointsInTurnAndRampBotsWaitForThePlayerOrFallOff()
	{
		BotLevelsRace racer = null;
		Load(() =>
		{
			Arena();
			var route = Obj("route");
			route.transform.position = new Vector3(50, 0, 0);
			// Checkpoints stand at z 20, 40 and 60 with x = 50 + z / 2, that is 60, 70 and 80, so
			// between the first two the racer must be at z 20 to 40 and x 60 to 70.
			foreach (var z in new[] { 20, 40, 60 }) Obj("checkpoint", null, route).transform.position = new Vector3(50 + z / 2, 0, z);
			racer = Add<BotLevelsRace>(Bot(new Vector3(50, 0, 0)).gameObject, r => r.MainTargets = route);
		}, "race");
		var points = racer.MainTargets.transform;
		Engine.Run(3);
		Assert.Same(points.GetChild(0), racer.CurTarget);
		Engine.Run(5);
		Assert.Same(points.GetChild(1), racer.CurTarget);
		Assert.InRange(racer.transform.position.z, 20, 40);
		Assert.InRange(racer.transform.position.x, 60, 70);
		Engine.Run(8);
		Assert.Same(points.GetChild(2), racer.CurTarget);

		BotControl waiting = null, falling = null, boss = null;
		Load(() =>
		{
			Arena();
			GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, 20, 0);
			waiting = Bot(new Vector3(0, 20, 18), 90);
			// Both bots at y 5 start far below the player and the waiting bot at y 20; one frame
			// removes the plain one and keeps the boss.
			falling = Bot(new Vector3(5, 5, 40));
			boss = Bot(new Vector3(-5, 5, 40), 0, b => b.Boss = true);
			foreach (var b in new[] { waiting, falling, boss }) Add<BotsLevelRampa>(b.gameObject);
		}, "rampa");
		Engine.Frame();
		Assert.True(falling == null && boss != null);
		Assert.Equal(1, GlobalStats.Instance.Enemys);
		Assert.Equal(2, WinLost.Instance.AchivmentsReleased[19]);
		// The waiting bot stays still until the player drives.
		Engine.Run(4);
		Assert.Equal(0, waiting.v);
		Assert.Equal(new Vector3(0, 20, 18), waiting.transform.position);
		Input.axes["Vertical"] = 1;
		Engine.Run(3);
		Assert.NotEqual(0, waiting.v);
		Assert.NotEqual(new Vector3(0, 20, 18), waiting.transform.position);
	}

	[Fact]
	public void DogBitesMagnetBotLatchesOnAndMineBotDropsMines()
	{
		ArmorBeh body = null;
		BotControl dog = null, magnet = null;
		Load(() =>
		{
			body = Arena();
			dog = Bot(new Vector3(0, 0, 2), 180);
			// At damage 7 per bite, the 100-hp body ends at 65, which is five bites in the 7.2 s
			// run.
			Add<DogController>(dog.gameObject, d => { d.Damage = 7; Add<Animator>(dog.gameObject); });
			magnet = Bot(new Vector3(2.5f, 0, 0), -90);
			var check = Obj("magnet", null, magnet.gameObject);
			// The magnet's check sits 1.2 units from the player's car at the origin and faces it.
			check.transform.position = new Vector3(1.2f, 0, 0);
			check.transform.rotation = magnet.transform.rotation;
			Add<BotMagnit>(magnet.gameObject, m => m.MainCheck = check.transform);
			Add<BotMina>(Bot(new Vector3(-10, 0, 0)).gameObject, m => { m.Mina = Engine.Prefab("mine"); m.Delay = 2; });
		});
		Engine.Run(7.2f);
		Assert.True(dog.GetComponent<Animator>().GetBool("attack"));
		Assert.Equal(100 - 5 * 7, body.CurHp);
		// Latching parents the magnet bot to the body armour, turns off its driving, removes its
		// Rigidbody and lowers the player's centre of mass to y -5.
		Assert.Same(body.transform, magnet.transform.parent);
		Assert.False(magnet.enabled || magnet.GetComponent<CarController>().enabled);
		Assert.Null(magnet.GetComponent<Rigidbody>());
		Assert.Equal(new Vector3(0, -5, 0), body.GetComponentInParent<Rigidbody>().centerOfMass);
		Assert.Equal(1, PlayerPrefs.GetInt("achivNumber9"));
		// Two mines are dropped in 7.2 s with a delay of 2.
		Assert.Equal(2, Clones("mine"));
	}

	[Fact]
	public void WeaponRaysDamageArmourAsEachWeaponRulesAndCountDpsAndAchievements()
	{
		var hit = new ArmorBeh[10];
		ArmorBeh body = null;
		BotControl hypnotised = null;
		BotPena pena = null;
		Load(() =>
		{
			body = Arena();
			var player = body.transform.parent;
			var wielder = Bot(new Vector3(-50, 0, 0));
			// Target i stands at x = 4i + 4, z 5.9, facing -z, and weapon i stands at the same x
			// at z 5, 0.9 units in front of it; target 3, for example, is at x 16.
			ArmorBeh Target(int i, float hp, Action<BotControl> set = null, bool asBody = false) =>
				hit[i] = Armour(Bot(new Vector3(4 * i + 4, 0, 5.9f), 180, set), hp, asBody);
			T Arm<T>(int i, Component car, Action<T> set) where T : Component => Weapon(car, new Vector3(4 * i + 4, 0, 5), set);
			Arm<Saw>(0, player, w => { w.Sparks = w.SparksLow = fx; w.Damage = 10; });
			Arm<Mace>(1, player, w => { w.Damage = 1; w.Player = true; w.anim = Add<Animator>(w.gameObject); });
			Add<MaceAttack>(m => { m.MaceLeftButton = Obj("left"); m.MaceRightButton = Obj("right"); });
			Arm<Ognemet>(2, player, w => w.Damage = 1);
			Arm<Magnit>(3, player, w => { w.Damage = 10; w.rb = player.GetComponent<Rigidbody>(); });
			Arm<ShootShoker>(4, player, w => { w.Damage = 5; w.Bullet = Obj("bullet").transform; w.SpawnPoint = w.transform; w.autoCamScript = cam; });
			// Weapons 5 to 9 belong to a bot far off at x -50, but they stand beside their targets
			// just like the player's weapons.
			Arm<Shoker>(5, wielder, w => { w.Damage = 1; w.BotName = 1; });
			Arm<Pole>(6, wielder, w => { w.Damage = 1; w.BotName = 2; });
			Arm<Sverlo>(7, wielder, w => { w.Damage = 1; w.BotName = 3; });
			Arm<Gvozdostrel>(8, wielder, w => { w.Damage = 1; w.Bullet = Engine.Prefab("nail", typeof(Rigidbody)); w.SpawnPoint = w.transform; w.MetallParticle = fx; });
			pena = Arm<BotPena>(9, wielder, w => { w.Pena = Engine.Prefab("foam"); w.SpawnPoint = w.transform; w.PenaParticles = Add<ParticleSystem>(w.gameObject); });
			foreach (var i in new[] { 0, 1, 5, 6, 7, 8, 9 }) Target(i, 1000);
			Target(2, 20, b => b.Boss = true, true).maxFireTime = 1;
			Target(3, 30);
			hypnotised = Target(4, 1000, b => Add<BotsLevelNormal>(b.gameObject, n => n.TargetsBots = new Transform[0])).BotController;
			var field = Obj("minefield");
			field.transform.eulerAngles = new Vector3(0, 90, 0);
			// The mine lies 1.2 units from the player's car; its 30 damage leaves the body at 70,
			// and the mine is gone.
			Weapon<MinaBeh>(field.transform, new Vector3(-1.2f, 0, 0), m => { m.Damage = 30; m.ExplosionParticle = fx; });
		});
		Input.keysDown.Add(KeyCode.Space);
		Engine.Run(0.2f);
		Engine.Frame();
		Engine.Run(2.28f);
		// Entry i is target i's loss to weapon i; the foam gun at index 9 deals no damage.
		Assert.Equal(new float[] { 20, 126, 126, 20, 5, 126, 26, 25, 8, 0 }, hit.Select(h => h.MaxHp - h.CurHp));
		Assert.Equal(new float[] { 20, 126, 26, 25, 0 }, DPSmeter.Instance.BotsDps);
		Assert.True(GameObject.Find("Mace").GetComponent<Animator>().GetBool("attack"));
		Assert.True(hit[2].StartFire && hit[2].BodyParticles[3].isPlaying && hit[2].BotController.Die);
		Assert.Same(GameObject.Find("Magnit").transform, hit[3].transform.parent);
		Assert.False(hit[3].CompareTag("ArmorCollider") || hit[3].GetComponent<Collider>().enabled);
		Assert.Equal(8, Clones("nail"));
		Assert.Equal(1, Clones("foam"));
		Assert.True(pena.PenaParticles.isPlaying);
		Assert.Equal(70, body.CurHp);
		Assert.Null(GameObject.Find("MinaBeh"));
		// Shocker hypnosis hands the bot to the stick and pauses its AI; 8 s later both are back
		// as before.
		Assert.True(!hypnotised.enabled && hypnotised.GetComponent<CarUserControl>().enabled && !hypnotised.GetComponent<BotsLevelNormal>().enabled);
		Assert.Equal(new[] { 10, 0, 10, 1, 1, 1 }, new[] { 0, 2, 10, 13, 18, 21 }.Select(n => PlayerPrefs.GetInt("achivNumber" + n)));
		Engine.Run(8);
		Assert.True(hypnotised.enabled && !hypnotised.GetComponent<CarUserControl>().enabled && hypnotised.GetComponent<BotsLevelNormal>().enabled);

		BotsLevelRampa ramp = null;
		ShootShoker gun = null;
		Load(() =>
		{
			var player = Arena().transform.parent;
			// With NormalBot off, the shocker turns off the ramp AI instead: it is off at 2.5 s
			// and back on, along with BotControl, by 12.5 s.
			ramp = Add<BotsLevelRampa>(Armour(Bot(new Vector3(4, 0, 5.9f), 180, b => b.NormalBot = false), 1000).BotController.gameObject);
			gun = Weapon<ShootShoker>(player, new Vector3(4, 0, 5), w => { w.Damage = 5; w.Bullet = Obj("bullet").transform; w.SpawnPoint = w.transform; w.autoCamScript = cam; });
		});
		Engine.Run(2.5f);
		Assert.False(ramp.enabled);
		Engine.Run(10);
		Assert.True(ramp.enabled && ramp.GetComponent<BotControl>().enabled);
		// The shocker bullet ends back at its spawn point, which is the gun itself.
		Assert.Equal(gun.transform.position, gun.Bullet.position);
	}

	/// <summary>
	/// Turns a weapon's rays on for exactly steps frames, so damage is counted per frame; the tests
	/// below expect 10 hp from each frame of a Damage-10 weapon.
	/// </summary>
	static void Hit(Component weapon, int steps)
	{
		var rays = weapon.GetComponent<WeaponsDamage>();
		rays.enabled = true;
		for (int i = 0; i < steps; i++) Engine.Frame();
		rays.enabled = false;
	}

	[Fact]
	public void ArmourChangesStatesAndBarsUnderWeaponRaysBurnsAndKillsTheBotAtTenHp()
	{
		ArmorBeh player = null, plate = null, body = null;
		Component[] guns = null;
		Color32 green = new Color32(0, 255, 0, 255), yellow = new Color32(255, 255, 0, 255), red = Color.red;
		Load(() =>
		{
			player = Arena(100, a => { a.GreenColor = green; a.YellowColor = yellow; a.RedColor = red; });
			var enemy = Bot(new Vector3(0, 0, 10), 90);
			plate = Armour(enemy, 100, false, a => a.Armor = Objs(3), 3);
			body = Armour(enemy, 100, true, a => a.maxFireTime = 0.5f);
			var car = player.transform.parent;
			// guns[0] is level with the plate 3 units up, guns[1] is level with the body, and
			// guns[2], on a far bot, sits 1.2 units behind the player and faces it.
			guns = new Component[] { Weapon<Shoker>(car, new Vector3(0, 3, 8.8f), w => w.Damage = 10), Weapon<Ognemet>(car, new Vector3(0, 0, 8.8f), w => w.Damage = 10),
				Weapon<Shoker>(Bot(new Vector3(-50, 0, 0)), new Vector3(0, 0, -1.2f), w => w.Damage = 10) };
			foreach (var g in guns) g.GetComponent<WeaponsDamage>().enabled = false;
		});
		var states = plate.Armor;
		var bar = GameObject.FindGameObjectWithTag("MainCanvas").GetComponentInChildren<Slider>();
		bool[] Shown(GameObject[] all) => all.Select(o => o.activeSelf).ToArray();
		// At 10 per frame the plate's 100 hp falls to 70, 40 and then 30, showing state 0, 1 and
		// then 2.
		foreach (var (steps, state) in new[] { (3, 0), (3, 1), (1, 2) })
		{
			Hit(guns[0], steps);
			Assert.Equal(Enumerable.Range(0, 3).Select(i => i == state), Shown(states));
		}
		// Three more frames, ten in all, use up the 100 hp; the plate goes with one of two debris
		// sounds.
		Hit(guns[0], 3);
		Assert.True(plate == null);
		Assert.Equal(1, Played("debris2") + Played("debris3"));

		Assert.Equal(1, bar.value);
		Hit(guns[1], 5);
		// Five frames of 10 halve the body's 100 hp, so the bar reads 0.5.
		Assert.Equal(0.5f, bar.value);
		Assert.Equal(new[] { false, true, false }, Shown(body.BodyParticles.Take(3).Select(p => p.gameObject).ToArray()));
		Assert.True(body.StartFire && body.BodyParticles[3].isPlaying);
		Engine.Run(0.6f);
		// Burning for its 0.5 s fire time costs another 10, from 50 to 40, and then the fire
		// stops.
		Assert.Equal(40, body.CurHp);
		Assert.False(body.StartFire || body.BodyParticles[3].isPlaying);
		// Three more frames take the body from 40 to 10, where it dies along with its bot and bar.
		Hit(guns[1], 3);
		Assert.True(body == null && bar == null);
		Assert.Equal(1, Played("r2d2_death"));
		Assert.Equal(2, WinLost.Instance.AchivmentsReleased[5]);

		var gui = GameObject.Find("ArmorStateGui").GetComponent<ArmorStateGui>();
		// The player's 100 hp falls to 80, 60 and then 30, turning green, yellow and then red with
		// icon 0, 1 and then 2; PlayerHealth ends at 0.3.
		foreach (var (steps, colour, icon) in new[] { (2, green, 0), (2, yellow, 1), (3, red, 2) })
		{
			Hit(guns[2], steps);
			Assert.Equal(colour, (Color32)player.SliderImage.color);
			Assert.Equal(Enumerable.Range(0, 3).Select(i => i == icon), Shown(player.ArmorStateIcon));
		}
		Assert.Equal(0.3f, player.PlayerHealth.value, 3);
		Engine.Run(2);
		Assert.True(gui.CameraErrorEffect.enabled && gui.MainTitle.gameObject.activeSelf && gui.Errors.All(e => e.gameObject.activeSelf));
		Assert.Equal(new Color[] { Color.white, gui.Yellow }, gui.ArmorsImage.Select(i => i.color));

		ArmorBeh facing = null;
		Load(() => { Arena(); facing = Armour(Bot(new Vector3(0, 0, 3), 180), 100, true); });
		facing.CurHp = 95;
		Engine.Run(0.5f);
		// Counting inactive sliders too, exactly one bar must exist, shown and at 95 of 100 hp.
		bar = GameObject.FindGameObjectWithTag("MainCanvas").transform.GetComponentsInChildren<Slider>(true).Single();
		Assert.Equal((true, 0.95f), (bar.gameObject.activeSelf, bar.value));
	}
}
