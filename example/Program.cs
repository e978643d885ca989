// Does the engine's part and no more: builds the "menu" and "game2" scenes from the game's own classes as their scene
// files would hold them, runs frames, and presses what a player presses (Play, the stick held forward, Menu).
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Registers a builder for each of the two scenes, then plays one session from the garage into a
// battle and back, logging the garage before and after. The helpers Go, Add, Many and Texts make
// every scene object, and set callbacks fill the components' fields while their scene is being
// built. userId and playerArmour are assigned by those builders and read by the script afterwards,
// so they stay null until their scene has loaded. The store listing is filled before any scene
// loads. Every wait is a fixed run of frames, except the battle loop, which also stops when the
// battle menu's state changes.
Text userId = null;
ArmorBeh playerArmour = null;

// The active flag is set before parenting, so an object made inactive here never starts active;
// with a parent, the object sits at the parent's origin.
GameObject Go(string name, GameObject parent = null, bool active = true, params System.Type[] types)
{
	var go = new GameObject(name);
	go.SetActive(active);
	if (parent != null) (go.transform.parent, go.transform.localPosition) = (parent.transform, Vector3.zero);
	foreach (var t in types) go.AddComponent(t);
	return go;
}
// Every call here happens inside a scene builder, where the engine holds back Awake and OnEnable
// until the builder has run, so whatever set assigns is in place when they come.
T Add<T>(string name, GameObject parent = null, System.Action<T> set = null) where T : Component
{
	var c = Go(name, parent, true, typeof(T)).GetComponent<T>();
	set?.Invoke(c);
	return c;
}
// Names get the index appended: Many("Window", 6) gives Window0 to Window5.
GameObject[] Many(string name, int n, GameObject parent = null, bool active = true) =>
	Enumerable.Range(0, n).Select(i => Go(name + i, parent, active)).ToArray();
Text[] Texts(string name, int n, GameObject parent) => Enumerable.Range(0, n).Select(i => Add<Text>(name + i, parent)).ToArray();
GameObject Prefab(string name) => Engine.Prefab(name);
// Each clip takes its string as its name, which is what SoundPlayer.Play matches.
void Sounds(params string[] names) => Add<SoundPlayer>("SoundPlayer", null, s => s.Clips = names.Select(n => new AudioClip(n, 1f)).ToArray());

// The store's listing of the gold packs, as the billing service would hand it over.
foreach (var (id, title, price) in new[] { ("0", "Small Pack Of Gold", 0.99m), ("1", "Medium Pack Of Gold", 4.99m), ("2", "Large Pack Of Gold", 9.99m) })
	UnityPurchasing.listing[id] = new ProductMetadata { localizedTitle = title, localizedDescription = title, localizedPrice = price, localizedPriceString = price + "€", isoCurrencyCode = "EUR" };

// Runs on every load of "menu", making its objects anew and pointing userId at the newest UserId
// text.
Engine.Register("menu", () =>
{
	Add<GlobalStats>("GlobalStats");
	Sounds("click");
	Add<AdController>("AdController");
	Add<PELLATORStoreManager>("Store", null, s =>
	{
		// Ids "0" to "2" match the listing keys, so id "1" is the Medium Pack at 4.99 and carries
		// 600 gold.
		s.consumables = new[] { 100, 600, 1500 }.Select((gold, i) => new PELLATORItemConsumable { id = "" + i, value = gold }).ToArray();
		s.nonconsumables = new PELLATORItemNonconsumable[0];
		s.subscriptions = new PELLATORItemSubscription[0];
	});
	var canvas = Add<Canvas>("MenuCanvas");
	var ui = canvas.gameObject;
	Add<LoginToServer>("Login", null, l =>
	{
		l.LoadingPannel = Go("Loading", ui);
		l.ConnectionText = Add<Text>("Connecting", l.LoadingPannel);
		l.NoInternetPannel = Go("NoInternet", ui);
		l.NoInternetText = Add<Text>("CheckConnection", l.NoInternetPannel);
		l.MenuCanvas = canvas;
		l.UserId = userId = Add<Text>("UserId", ui);
	});
	// Unpacked below in this order: w[0] in-app shop, w[1] achievements, w[2] paint, w[3] armour,
	// w[4] weapons, w[5] upgrade variants; later parts hang under these by index.
	var w = Many("Window", 6, ui);
	Add<MenuController>("MenuController", ui, m =>
	{
		(m.InappWindow, m.AchivmentsWindow, m.PaintWindow, m.ArmorWindow, m.WeaponWindow, m.UpgradeVariants) = (w[0], w[1], w[2], w[3], w[4], w[5]);
		m.GoldMoney = Add<Text>("Gold", ui);
		m.SilverMoney = Add<Text>("Silver", ui);
		(m.CurDamage, m.CurArmor, m.CurWeight) = (Add<Slider>("Damage", ui), Add<Slider>("Armor", ui), Add<Slider>("Weight", ui));
		(m.IncDamages, m.IncArmors, m.IncWeights) = (new[] { .3f, .5f }, new[] { .4f, .8f }, new[] { .5f, .9f });
		m.ArmorsColored = Enumerable.Range(0, 5).Select(i => Add<Image>("ArmorPart" + i, ui)).ToArray();
		m.StateArmorIcon = Many("ArmorState", 3, ui);
		(m.NormalArmorColor, m.YellowArmorColor, m.RedArmorColor) = (new Color32(255, 255, 255, 255), new Color32(255, 220, 0, 255), new Color32(230, 30, 30, 255));
		(m.Green, m.Yellow, m.Red) = (new Color32(40, 200, 40, 255), m.YellowArmorColor, m.RedArmorColor);
		m.PlayerHp = Add<Slider>("Hp", ui);
		m.SliderImage = Add<Image>("HpFill", m.PlayerHp.gameObject);
		m.ArmorStateAnimator = Add<Animator>("Robot", ui);
		m.RepairButton = Add<TweenScale>("Repair", ui).gameObject;
		m.Updates = Go("Updates", ui);
		m.BgForMenuTutor = Go("TutorBg", ui, false);
		m.ColorLocks = Many("ColorLock", 2, w[2]);
		m.NameOrLock = Texts("PaintSet", 2, w[2]);
	});
	Add<InappController>("Inapp", w[0], i =>
	{
		(i.Prices, i.Titles, i.Discription) = (Texts("Price", 3, w[0]), Texts("Title", 3, w[0]), Texts("About", 3, w[0]));
		(i.NoNet, i.NormalsInnap) = (Go("NoNet", w[0], false), Go("Packs", w[0]));
	});
	Add<ArmorShop>("ArmorShop", w[3], a =>
	{
		(a.AllArmors, a.LockSprite, a.EquipedSprite) = (Many("Armor", 2, w[3], false), Many("Lock", 2, w[3]), Many("Equiped", 2, w[3]));
		a.Armor2Name = Add<Text>("Armor2Name", w[3]);
	});
});

// A car's body: the armour box that weapons' rays hit and other cars stop at, with its damage smoke.
ArmorBeh Body(GameObject car, float hp, BotControl bot)
{
	// A box 1.6 wide, 1 high and 3 long, centred on the car's pivot.
	var box = Add<BoxCollider>("Body", car, b => b.size = new Vector3(1.6f, 1f, 3f));
	box.tag = "ArmorCollider";
	// So the car halts once another collider lies within its step plus 1.5, half the box's length,
	// in the direction it moves.
	car.GetComponent<CarController>().Length = box.size.z;
	// Body is only called from the game2 builder, so these fields are set before ArmorBeh wakes;
	// Player is true only for the car passed without a BotControl.
	var a = box.gameObject.AddComponent<ArmorBeh>();
	(a.ArmorType, a.MaxHp, a.BotController, a.Player) = (ArmorBeh.enArmorType.body, hp, bot, bot == null);
	a.BodyParticles = Enumerable.Range(0, 3).Select(i => Add<ParticleSystem>("Smoke" + i, box.gameObject)).ToArray();
	a.ChangeParticles = a.ChangeParticlesLow = Prefab("Hit");
	a.DestroyParts = a.DestroyPartsLow = Prefab("Debris");
	a.EnemyBar = Engine.Prefab("EnemyBar", typeof(Slider));
	return a;
}

// Builds the battle: HUD, the player's car and saw, four levels holding one bot each, and the win
// and loss screens.
Engine.Register("game2", () =>
{
	var loader = Add<LevelLoader>("LevelLoader");
	var ui = Go("MainCanvas");
	ui.tag = "MainCanvas";
	Add<Camera>("MainCamera").tag = "MainCamera";
	Add<GlobalStats>("GlobalStats", null, g => g.EnemysCounter = Add<Text>("Enemies", ui));
	Sounds("321", "win", "lose", "crash_car", "r2d2_death", "9success");
	Add<AdController>("AdController");
	Add<PlatformController>("PlatformController");
	Add<NGameMenu>("NGameMenu");
	Add<GameMenuControl>("GameMenu", ui, g =>
	{
		(g.PausePanel, g.UserControll, g.ShopWindow, g.Normals) = (Go("Pause", ui, false), Go("Controls", ui), Go("Shop", ui, false), Go("Packs", ui));
		(g.WinContainer, g.LoseContainer, g.NoInternet) = (Go("Win", ui, false), Go("Lose", ui, false), Go("NoInternet", ui, false));
	});
	Add<AchivEvents>("Achievements", ui, a =>
	{
		a.MainAchivWindow = Go("AchivWindow", ui, false);
		a.MainEvent = Go("AchivEvent", a.MainAchivWindow, true, typeof(TweenScale), typeof(Image)).GetComponent<TweenScale>();
		a.OkImage = Add<TweenScale>("Ok", a.MainAchivWindow);
		a.AllAchiv = Enumerable.Range(0, 6).Select(i => new Sprite("achiv" + i, new Rect(0, 0, 64, 64))).ToArray();
		a.Discription = Add<Text>("AchivText", a.MainAchivWindow);
	});
	Add<DPSmeter>("DPSmeter", ui, d =>
	{
		d.BotsDps = new float[2];
		d.Sliders = new[] { Add<Slider>("PlayerDps", ui), Add<Slider>("BotDps", ui) };
		Texts("DpsText", 2, d.gameObject);
	});

	var player = Go("Player", null, true, typeof(CarUserControl), typeof(UltimateAttack));
	player.tag = "Player";
	// The player's body gets MaxHp 100 against each bot's 60; playerArmour is kept for WinLost and
	// for the log after the battle.
	playerArmour = Body(player, 100f, null);
	playerArmour.PlayerHealth = Add<Slider>("PlayerHp", ui);
	var saw = Go("Saw", player, true, typeof(Saw));
	// 1.4 ahead of the pivot, just inside the body's front face at 1.5.
	saw.transform.localPosition = new Vector3(0f, 0f, 1.4f);
	var check = saw.GetComponent<WeaponsDamage>().MainCheck = Go("MainCheck", saw);
	foreach (var x in new[] { -.5f, .5f }) Go("Ray", check).transform.localPosition = new Vector3(x, 0f, 0f);
	var s = saw.GetComponent<Saw>();
	(s.BotName, s.Sparks, s.SparksLow) = (0, Prefab("Sparks"), Prefab("Sparks"));
	loader.UltimateButton = Add<Image>("UltimateButton", ui).gameObject;
	var ult = player.GetComponent<UltimateAttack>();
	(ult.CdImage, ult.UltimateParticle) = (loader.UltimateButton.GetComponent<Image>(), Go("UltimateParticle", player, false));

	loader.Levels = Many("Level", 4);
	foreach (var level in loader.Levels)
	{
		var bot = Go("Bot", null, true, typeof(CarController), typeof(BotControl), typeof(BotsLevelNormal));
		bot.tag = "Bot";
		var c = bot.GetComponent<BotControl>();
		(c.NormalBot, c.DieBot, c.DieBotLow) = (true, Prefab("BotWreck"), Prefab("BotWreck"));
		bot.GetComponent<BotsLevelNormal>().TargetsBots = new Transform[0];
		Body(bot, 60f, c);
		// Parented first, then placed in world space: 9 ahead of the origin along z, turned 180
		// degrees to face back toward it.
		bot.transform.parent = level.transform;
		bot.transform.position = new Vector3(0f, 0f, 9f);
		bot.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
	}

	// WinLost reads the player's ArmorBeh made above; the splashes, achievement icons, win steps
	// and enter buttons start inactive.
	Add<WinLost>("WinLost", ui, w =>
	{
		(w.PlayerHp, w.TimeTostartLabel, w.DiePlayer) = (playerArmour, Add<Text>("Countdown", ui), Prefab("PlayerWreck"));
		w.WinSplash = Go("WinSplash", ui, false, typeof(UTweenAlpha)).GetComponent<UTweenAlpha>();
		w.LoseSplash = Go("LoseSplash", ui, false, typeof(UTweenAlpha)).GetComponent<UTweenAlpha>();
		w.WinSplash.To = w.LoseSplash.To = 1f;
		(w.LoseImage, w.LosesSprites) = (Add<Image>("LoseImage", ui), new[] { new Sprite("lose", new Rect(0, 0, 64, 64)) });
		(w.LeftTutor, w.RightTutor) = (Go("LeftTutor", ui), Go("RightTutor", ui));
		w.Achivments = Many("AchivIcon", 6, ui, false);
		(w.EnterBattle, w.EnterGarage) = (Go("EnterBattle", ui, false), Go("EnterGarage", ui, false));
		w.WinsContainers = Many("WinStep", 6, ui, false);
		w.SilverRevard = Add<Text>("SilverReward", ui);
	});
});

// Logs the menu's money texts and armour bar with the saved wear, repair button state and next
// level; keys never saved read as 0.
void Garage(string when)
{
	var m = MenuController.Instance;
	Debug.Log($"== {when}: silver {m.SilverMoney.text}, gold {m.GoldMoney.text}, armour bar {m.PlayerHp.value:0.0} (wear {PlayerPrefs.GetInt("ArmorPersent")}%)"
		+ $", repair button {(m.RepairButton.activeSelf ? "shown" : "hidden")}, next level {PlayerPrefs.GetInt("SelectedLevel")}");
}

Debug.Log("== Menu");
// Loaded outside a frame, so the scene is built and awoken at once, ready for the loop below.
SceneManager.LoadScene("menu");
// The menu runs at four times real speed, so that the server's replies can come in while the login waits for them.
for (int i = 0; i < 600; i++) { Engine.Frame(); Thread.Sleep(5); }
// 600 frames of 0.02 s are 12 s of game time.
Garage("Garage");
Debug.Log($"== Login id shown: '{userId.text}'");
if (MenuController.Instance.RepairButton.activeSelf)
{
	Debug.Log("== Repair pressed");
	MenuController.Instance.OnRepairButton();
}
Debug.Log("== Play pressed, stick held forward");
MenuController.Instance.OnPlayButtonClick();
// Input.GetAxis("Vertical") returns 1 from here until the axes are cleared after the battle.
Input.axes["Vertical"] = 1f;
float start = Time.time;
// Ends once the battle menu leaves Normal (None is the same value) or after 180 s of game time,
// about 9000 frames at time scale 1.
for (float end = start + 180f; NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal && Time.time < end;) Engine.Frame();
var result = NGameMenu.Instance.State;
float took = Time.time - start;
Input.axes.Clear();
// 8 s more, 400 frames, with the stick released, before the result is logged.
Engine.Run(8f);
Debug.Log($"== Battle over after {took:0.0} s: {result}, player armour {playerArmour.CurHp}/{playerArmour.MaxHp}, silver {PlayerPrefs.GetInt("SilverMoney")}, wear {PlayerPrefs.GetInt("ArmorPersent")}%");
GameMenuControl.Instance.OnMenuButtonClick();
// One second, 50 frames, before the garage is read again.
Engine.Run(1f);
Garage("Back in the garage");
