/*
 * Exercises the menu-scene scripts end to end: garage wear bands and window switching, repair and
 * play, the armour and paint shops, achievements, sound settings, gold packs and store choice, the
 * combo banner offer, banner layout, server login, and the camera show that leads into battle.
 * Each test seeds PlayerPrefs and builds its scene through Load with the builders Menu, Shop,
 * Store, Inapp or Banner. It then calls button handlers and reads object activity through On. The
 * constructor clears static singletons and build parameters and counts finished interstitial ads
 * in ads. Dispose unhooks that counter and restores build parameters and screen size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Ad = AMEvents.Ad.Interstitial;

public class MenuTests : GameTest
{
	/// <summary>
	/// Y fills both YellowArmorColor and Yellow, and R fills both red fields, so the assertions
	/// cannot tell the two fields of either pair apart.
	/// </summary>
	static readonly Color W = Color.white, Y = new Color(1, 1, 0), R = Color.red, G = new Color(0, 1, 0), N = new Color(0, 0, 1);
	/// <summary>
	/// Counts Ad.Finished events from the moment the constructor subscribes. A test may set it back
	/// to zero before checking a step.
	/// </summary>
	int ads;

	public MenuTests()
	{
		// These singletons are static and would otherwise hold objects from the previous test's
		// scene.
		NGameMenu.Instance = null;
		PELLATORStoreManager.Instance = null;
		BannerController.SHOWN = false;
		Params(false, "");
		Ad.Finished += CountAd;
	}

	public override void Dispose()
	{
		Ad.Finished -= CountAd;
		// The build parameters are static, so they are reset here as well as in the constructor.
		Params(false, "");
		(Screen.width, Screen.height) = (1920, 1080);
		base.Dispose();
	}

	void CountAd() => ads++;

	/// <summary>
	/// Writes both static build parameters at once. The store and banner tests depend on them.
	/// </summary>
	static void Params(bool banner, string innerID) => (AMConfigsParser.AMBuildParamsInside.hasBanner, AMConfigsParser.AMBuildParamsInside.innerID) = (banner, innerID);

	static GameObject Off(string name = "off") { var go = Obj(name); go.SetActive(false); return go; }
	static TweenScale Pulse(string name = "pulse") => Add<TweenScale>(Obj(name), t => t.enabled = false);
	/// <summary>
	/// One digit per object, in the order given. For example, three objects with only the second
	/// active give "010".
	/// </summary>
	static string On(params IEnumerable<GameObject> all) => string.Concat(all.Select(o => o.activeSelf ? 1 : 0));
	/// <summary>
	/// A missing key comes back as "0", because GetInt defaults to 0.
	/// </summary>
	static string Pref(string key) => PlayerPrefs.GetInt(key) + "";
	static Text[] Labels(int n) => Enumerable.Range(0, n).Select(i => Label()).ToArray();
	/// <summary>
	/// The SoundPlayer singleton's AudioSource, whose oneShots list records each clip it plays.
	/// </summary>
	static AudioSource Speaker => SoundPlayer.Instance.GetComponent<AudioSource>();

	static void Until(Func<bool> done)
	{
		// Polls for up to 300 frames, sleeping 10 ms between them (about three seconds), for work
		// that finishes outside the frame loop, such as server replies. On timeout it returns
		// quietly, and the assert that follows reports the failure.
		for (int i = 0; i < 300 && !done(); i++) { Engine.Frame(); Thread.Sleep(10); }
	}

	/// <summary>
	/// Builds what MenuController reads. Only UpgradeVariants among its windows will end up active
	/// at start, and BgForMenuTutor and Updates start inactive.
	/// </summary>
	static MenuController Menu()
	{
		Add<GlobalStats>();
		Add<AdController>();
		Add<SoundPlayer>(s => s.Clips = new[] { new AudioClip("click", .2f) });
		return Add<MenuController>(m =>
		{
			(m.InappWindow, m.AchivmentsWindow, m.PaintWindow, m.ArmorWindow, m.WeaponWindow, m.UpgradeVariants) = (Obj("inapp"), Obj("achiv"), Obj("paint"), Obj("armor"), Obj("weapon"), Obj("variants"));
			(m.BgForMenuTutor, m.Updates, m.RepairButton) = (Off("tutor"), Off("updates"), Pulse("repair").gameObject);
			(m.GoldMoney, m.SilverMoney, m.SliderImage) = (Label(), Label(), Picture());
			(m.CurDamage, m.CurArmor, m.CurWeight, m.PlayerHp) = (Bar(), Bar(), Bar(), Bar());
			(m.IncDamages, m.IncArmors, m.IncWeights) = (new[] { .2f, .4f }, new[] { .3f, .6f }, new[] { .5f, .9f });
			// Five armour parts whose colours Band compares against the expected band colours.
			m.ArmorsColored = Enumerable.Range(0, 5).Select(i => Picture()).ToArray();
			(m.NormalArmorColor, m.YellowArmorColor, m.RedArmorColor, m.Green, m.Yellow, m.Red) = (W, Y, R, G, Y, R);
			(m.StateArmorIcon, m.ColorLocks, m.NameOrLock) = (Objs(3), Objs(2), Labels(2));
			m.ArmorStateAnimator = Add<Animator>(Obj("robot"));
		});
	}

	/// <summary>
	/// Wear and stage are written before Load, so the controller reads them when the scene starts.
	/// </summary>
	static MenuController LoadMenu(int wear, int stage = 1)
	{
		PlayerPrefs.SetInt("ArmorPersent", wear);
		PlayerPrefs.SetInt("PlayerStage", stage);
		MenuController m = null;
		Load(() => m = Menu(), "menu");
		return m;
	}

	/// <summary>
	/// Checks a whole wear band at once: the part colours, that the animator bool named by trigger
	/// is set, the HP bar value and colour, and the active flags of the three state icons, the
	/// repair button and the updates object, in that order.
	/// </summary>
	static void Band(MenuController m, string trigger, float hp, Color bar, string icons, params Color[] parts)
	{
		Assert.Equal(parts, m.ArmorsColored.Select(i => i.color));
		Assert.Equal((true, hp, bar), (m.ArmorStateAnimator.GetBool(trigger), m.PlayerHp.value, m.SliderImage.color));
		Assert.Equal(icons, On([.. m.StateArmorIcon, m.RepairButton, m.Updates]));
	}

	[Fact]
	public void GarageShowsWearBandsMoneyLocksAndSwitchesWindows()
	{
		PlayerPrefs.SetInt("colorOpen", 2);
		PlayerPrefs.SetInt("SilverMoney", 400);
		PlayerPrefs.SetInt("GoldMoney", 30);
		PlayerPrefs.SetInt("SelectedArmor", 1);
		var m = LoadMenu(75);
		// Wear 75 falls in the broken1 band: HP bar at 0.7 and yellow, the second icon and the
		// updates object on.
		Band(m, "broken1", .7f, Y, "01001", R, W, Y, R, Y);
		// SelectedArmor 1 picks the second IncArmors entry, 0.6.
		Assert.Equal(("30", "400", .6f), (m.GoldMoney.text, m.SilverMoney.text, m.CurArmor.value));
		// colorOpen 2 leaves both colour locks off and names the second set.
		Assert.Equal(("00", "Paint Set: Red"), (On(m.ColorLocks), m.NameOrLock[1].text));

		GameObject[] windows = [m.InappWindow, m.AchivmentsWindow, m.PaintWindow, m.ArmorWindow, m.WeaponWindow, m.UpgradeVariants];
		// Only UpgradeVariants starts active. Paint replaces it, Back brings it back, and each of
		// the two clicks plays the click clip once.
		Assert.Equal("000001", On(windows));
		m.OnPaintUpgradeClick(); Engine.Frame();
		Assert.Equal("001000", On(windows));
		m.OnBackButtonClick(); Engine.Frame();
		Assert.Equal("000001", On(windows));
		Assert.Equal(2, Speaker.oneShots.Count(s => s.clip.name == "click"));

		PlayerPrefs.DeleteAll();
		// After DeleteAll, colorOpen reads 0, so both names show LOCKED. Wear 30 at stage 0 gives
		// the repair band with full HP, white parts and only the first icon on.
		m = LoadMenu(30, 0);
		Band(m, "repair", 1, G, "10000", W, W, W, W, W);
		Assert.Equal(new[] { "LOCKED", "LOCKED" }, m.NameOrLock.Select(t => t.text));
	}

	[Fact]
	public void RepairClearsWearAndMovesStageOneToTwo()
	{
		// Wear 151 is above 100 and lands in the broken2 band: HP 0.3, red bar, the third icon and
		// the repair button on.
		var m = LoadMenu(151);
		Band(m, "broken2", .3f, R, "00110", R, Y, R, R, R);

		// Repair sets wear to 0 and moves stage 1 to 2. The updates object and the tutorial
		// background then show.
		m.OnRepairButton();
		Assert.Equal(("0", "2"), (Pref("ArmorPersent"), Pref("PlayerStage")));
		Band(m, "repair", 1, G, "10001", W, W, W, W, W);
		Assert.True(m.BgForMenuTutor.activeSelf);
		// Opening the armour window closes the tutorial background.
		m.OnArmorUpgradeClick(); Engine.Frame();
		Assert.Equal("01", On(m.BgForMenuTutor, m.ArmorWindow));
	}

	[Fact]
	public void PlayIsBlockedByFullWearThenStartsTheBattle()
	{
		PlayerPrefs.SetInt("SelectedWeapon", 1);
		// An empty game2 scene gives OnPlayButtonClick a scene to load.
		Engine.Register("game2", () => { });
		var m = LoadMenu(100);
		var speaker = Speaker;
		var pulse = m.RepairButton.GetComponent<TweenScale>();
		// At wear 100, play is refused. The repair button's pulse tween is enabled, the scene
		// stays on menu, and FirstStart is not written.
		m.OnPlayButtonClick();
		Assert.True(pulse.enabled);
		Assert.Equal(("menu", false), (SceneManager.GetActiveScene().name, PlayerPrefs.HasKey("FirstStart")));

		m.OnRepairButton();
		// After repair, play loads game2, writes FirstStart 1 and SuperBot -10, and leaves
		// SelectedWeapon at 0 although it was 1. Two one-shots play in all.
		m.OnPlayButtonClick();
		Assert.Equal("game2", SceneManager.GetActiveScene().name);
		Assert.Equal(("1", "0", "-10"), (Pref("FirstStart"), Pref("SelectedWeapon"), Pref("SuperBot")));
		Assert.Equal(2, speaker.oneShots.Count);
	}

	/// <summary>
	/// Armour 0 costs 0 and starts equipped. Armour 1 costs 300 and does not.
	/// </summary>
	static ArmorShop Shop() => Add<ArmorShop>(s =>
	{
		(s.AllArmors, s.LockSprite, s.EquipedSprite) = (new[] { Off(), Off() }, Objs(2), Objs(2));
		(s.BuyWindow, s.Magazine, s.CurMoney) = (Off("buy"), Obj("magazine"), Pulse("money"));
		(s.TitleElement, s.ImageElement, s.Price, s.Armor2Name) = (Label(), Picture(), Label(), Label());
		(s.CurDamage, s.CurArmor, s.CurWeight, s.IncDamage, s.IncArmor, s.IncWeight) = (Bar(), Bar(), Bar(), Bar(), Bar(), Bar());
		(s.AllSBuyingSprites, s.Prices, s.Titles) = (new[] { Art("light"), Art("heavy") }, new[] { 0, 300 }, new[] { "Light Armor", "Heavy Armor" });
		s.EquipedState = new[] { true, false };
	});

	[Fact]
	public void ArmourShopKeepsLocksAsksForSilverSellsAndEquips()
	{
		ArmorShop s = null;
		Load(() => { Menu(); s = Shop(); }, "menu");
		// With OpenedArmor unset, armour 1's name reads LOCKED. The digits are lock sprites, then
		// equipped sprites, then armour objects.
		Assert.Equal(("LOCKED", "011010"), (s.Armor2Name.text, On([.. s.LockSprite, .. s.EquipedSprite, .. s.AllArmors])));
		// A locked armour opens no buy window and starts no money pulse.
		s.BuyArmor(1);
		Assert.Equal((false, false), (s.BuyWindow.activeSelf, s.CurMoney.enabled));

		// OpenedArmor 1 unlocks armour 1. 250 silver is short of its 300 price, so the money label
		// pulses instead of the window opening.
		PlayerPrefs.SetInt("OpenedArmor", 1);
		PlayerPrefs.SetInt("SilverMoney", 250);
		Load(() => { Menu(); s = Shop(); }, "menu");
		Assert.Equal(("Heavy Armor", false), (s.Armor2Name.text, s.LockSprite[1].activeSelf));
		s.BuyArmor(1);
		Assert.Equal((false, true), (s.BuyWindow.activeSelf, s.CurMoney.enabled));

		// GetSilver adds 100, giving 350. The window now opens over the hidden magazine. The Inc
		// bars come from index 1 of the menu arrays (0.6, 0.4), and the Cur bars from the equipped
		// index 0 (0.3, 0.2).
		GlobalStats.Instance.GetSilver(100);
		s.BuyArmor(1);
		Assert.Equal((true, false), (s.BuyWindow.activeSelf, s.Magazine.activeSelf));
		Assert.Equal(("Heavy Armor", "heavy", "300"), (s.TitleElement.text, s.ImageElement.sprite.name, s.Price.text));
		Assert.Equal((.6f, .3f, .4f, .2f), (s.IncArmor.value, s.CurArmor.value, s.IncDamage.value, s.CurDamage.value));
		s.CloseBuyWindow();
		Assert.Equal((false, true), (s.BuyWindow.activeSelf, s.Magazine.activeSelf));

		s.BuyArmor(1);
		// 350 - 300 leaves 50, written both to prefs and to the menu label. Armour 1 is selected
		// and the window closes.
		s.OnBuyButtonClick();
		Assert.Equal(("1", "50", "50", .6f), (Pref("SelectedArmor"), Pref("SilverMoney"), MenuController.Instance.SilverMoney.text, MenuController.Instance.CurArmor.value));
		Assert.Equal("01010", On([.. s.EquipedSprite, .. s.AllArmors, s.BuyWindow]));
		// Choosing armour 0 equips it and returns CurArmor to IncArmors[0], 0.3.
		s.BuyArmor(0);
		Assert.Equal(("1010", "0", .3f), (On([.. s.EquipedSprite, .. s.AllArmors]), Pref("SelectedArmor"), MenuController.Instance.CurArmor.value));
	}

	/// <summary>
	/// Two renderers under one root. Paint lists their material names in child order.
	/// </summary>
	static GameObject Robot() { var r = Obj("armour"); Add<Renderer>(Obj("plate", null, r)); Add<Renderer>(Obj("wheel", null, r)); return r; }
	static string Paint(GameObject robot) => string.Join(" ", robot.GetComponentsInChildren<Renderer>().Select(r => r.material.name));

	[Fact]
	public void PaintSetsAreBoughtForSilverAndWornInBattle()
	{
		PlayerPrefs.SetInt("SilverMoney", 600);
		PlayerPrefs.SetInt("SelectedArmor", 1);
		var paints = new[] { new Material("grey"), new Material("blue"), new Material("red") };
		PaintBox p = null;
		Load(() =>
		{
			Menu();
			p = Add<PaintBox>(b =>
			{
				(b.SheepArmor, b.NewMaterials, b.AllImage, b.Equiped) = (Robot(), paints, paints.Select(m => Art(m.name)).ToArray(), Objs(3));
				(b.MainShopImage, b.Title, b.Price, b.CurMoney) = (Picture(), Label(), Label(), Pulse("money"));
				(b.PaintBoxWindow, b.AllPaintVariants) = (Off("buy"), Obj("variants"));
			});
		}, "menu");
		// Colour pref 0 paints both parts with the first material.
		Assert.Equal("grey grey", Paint(p.SheepArmor));

		// Set 1 costs 250, and its window hides the variants list.
		p.ShowBuyWindow(1);
		Assert.Equal((true, false, "blue", "250"), (p.PaintBoxWindow.activeSelf, p.AllPaintVariants.activeSelf, p.MainShopImage.sprite.name, p.Price.text));
		// 600 - 250 leaves 350. The colour pref becomes 1, the window closes and both parts turn
		// blue.
		p.BuyPaintSet();
		Assert.Equal(("1", 350, false, "blue blue"), (Pref("color"), GlobalStats.Instance.Silver, p.PaintBoxWindow.activeSelf, Paint(p.SheepArmor)));
		p.ShowBuyWindow(2);
		// Set 2 also takes 250: 350 - 250 = 100.
		p.BuyPaintSet();
		Assert.Equal(("2", "100"), (Pref("color"), MenuController.Instance.SilverMoney.text));
		Assert.Equal("001", On(p.Equiped));
		// With 100 silver, the 250 blue set cannot be bought. The colour stays red, the money
		// pulse starts and the window stays open.
		p.ShowBuyWindow(1);
		p.BuyPaintSet();
		Assert.Equal(("2", 100, true, true, "red red"), (Pref("color"), GlobalStats.Instance.Silver, p.CurMoney.enabled, p.PaintBoxWindow.activeSelf, Paint(p.SheepArmor)));

		LoadController battle = null;
		// The battle scene's LoadController reads SelectedArmor 1, SelectedWeapon 0 and colour 2:
		// armour 1 and weapon 0 are shown and both parts are red.
		Engine.Register("game2", () => battle = Add<LoadController>(l => (l.Armor, l.Weapon, l.SheepArmor, l.NewMaterials) = (Objs(2), Objs(2), Robot(), paints)));
		MenuController.Instance.OnPlayButtonClick(); Engine.Frame();
		Assert.Equal(("0110", "red red"), (On([.. battle.Armor, .. battle.Weapon]), Paint(battle.SheepArmor)));
	}

	[Fact]
	public void AchievementsPageCountsDoneOnesAndShowsDescriptions()
	{
		// Three achievements at 10 count as done and one at 9 does not. That gives 3 of 6, a
		// half-full slider, and green only at indices 0, 2 and 5.
		foreach (var i in new[] { 0, 2, 5 }) PlayerPrefs.SetInt("achivNumber" + i, 10);
		PlayerPrefs.SetInt("achivNumber1", 9);
		AchivMenuControlller a = null;
		MenuController m = null;
		Load(() =>
		{
			m = Menu();
			a = Add<AchivMenuControlller>(c =>
			{
				(c.AchivSlider, c.CurAchivText, c.WindowTitle, c.Discription, c.LigaDiscription) = (Bar(), Label(), Label(), Label(), Label());
				(c.AchivComplate, c.AchivNeeded) = (G, N);
				c.AllChivs = Enumerable.Range(0, 6).Select(i => { var im = Picture(); im.sprite = Art("achiv" + i); return im; }).ToArray();
				(c.AchivDiscriptionWindow, c.MainAchivWindow, c.AchivDiscriptionImage, c.EnterLigaWindow) = (Off("about"), Obj("main"), Picture(), Obj("liga"));
			});
		}, "menu");
		m.OnAchivButtonCLick(); Engine.Frame();
		Assert.Equal(("3/6", .5f, false), (a.CurAchivText.text, a.AchivSlider.value, a.EnterLigaWindow.activeSelf));
		Assert.Equal(new[] { G, N, G, N, N, G }, a.AllChivs.Select(i => i.color));

		// Opening achievement 2's description swaps the main window for the description window and
		// shows that achievement's text and sprite.
		a.ShowAchivDiscription(2);
		Assert.Equal("10", On(a.AchivDiscriptionWindow, a.MainAchivWindow));
		Assert.Equal(("Description", "Finish off three enemy robots with your weapon.", "achiv2"), (a.WindowTitle.text, a.Discription.text, a.AchivDiscriptionImage.sprite.name));
		// The first Back returns to the list and restores the title. The second leaves
		// achievements for the upgrade variants.
		a.Back(); Engine.Frame();
		Assert.Equal("011", On(a.AchivDiscriptionWindow, a.MainAchivWindow, m.AchivmentsWindow));
		Assert.Equal("Achievements", a.WindowTitle.text);
		a.Back(); Engine.Frame();
		Assert.Equal("01", On(m.AchivmentsWindow, m.UpgradeVariants));
	}

	[Fact]
	public void SettingsReachUserSettingsAndTheSoundsThatFollowThem()
	{
		// The saved music volume 0.6 and the default sound volume 1 show on the sliders, and the
		// enabled markers are on.
		PlayerPrefs.SetFloat("MusicVolume", .6f);
		GameSettingPanel g = null;
		AudioSource engine = null;
		Load(() =>
		{
			Add<SoundPlayer>(s => s.Clips = new[] { new AudioClip("click", .2f) });
			engine = Add<CustomAudioSource>(c => c.AutoPlay = true).GetComponent<AudioSource>();
			(engine.clip, engine.volume) = (new AudioClip("engine", 3), .8f);
			g = Add<GameSettingPanel>(p => (p.Music, p.Sound, p.SoundEnable, p.SoundDisable, p.MusicEnable, p.MusicDisable) = (Bar(), Bar(), Obj(), Obj(), Obj(), Obj()));
		}, "menu");
		Assert.Equal((.6f, 1f, true), (g.Music.value, g.Sound.value, engine.isPlaying));
		Assert.Equal("1010", On(g.SoundEnable, g.SoundDisable, g.MusicEnable, g.MusicDisable));

		// A sound volume of 0.5 scales the engine source's own 0.8 to 0.4.
		g.Sound.value = .5f;
		g.SetSoundVolume();
		Assert.Equal(.4f, engine.volume, 4);
		// The music toggle mutes to 0, and the next toggle restores the stored 0.6. Its click
		// plays at the 0.5 sound volume.
		g.MusicButtonClick();
		Assert.Equal((0f, 0f, true), (UserSettings.MusicVolume, g.Music.value, g.MusicDisable.activeSelf));
		Assert.Equal(.5f, Speaker.oneShots.Last().volume);
		g.MusicButtonClick();
		Assert.Equal((.6f, .6f, true), (UserSettings.MusicVolume, g.Music.value, g.MusicEnable.activeSelf));

		// The sound toggle zeroes the engine volume, and toggling back restores 0.5 and 0.4.
		g.SoundButtonClick();
		Assert.Equal((0f, 0f, true), (engine.volume, UserSettings.SoundVolume, g.SoundDisable.activeSelf));
		g.SoundButtonClick();
		Assert.Equal((.4f, .5f, true), (engine.volume, g.Sound.value, g.SoundEnable.activeSelf));

		// Dragging sound to 0 disables sound and the engine source. The next music click adds no
		// one-shot, so there are four from five clicks.
		g.Sound.value = 0;
		g.SetSoundVolume();
		Assert.Equal((false, false, true), (UserSettings.SoundEnabled, engine.enabled, g.SoundDisable.activeSelf));
		g.MusicButtonClick();
		Assert.Equal(4, Speaker.oneShots.Count);
		// Raising sound to 1 re-enables it, and the engine returns to its full 0.8.
		g.Sound.value = 1;
		g.SetSoundVolume();
		Assert.Equal((true, true, .8f), (UserSettings.SoundEnabled, engine.enabled, engine.volume));

		g.Sound.value = .5f;
		g.SetSoundVolume();
		// A newly loaded source picks up the saved 0.5 and starts at 0.4.
		Load(() => (engine = Add<CustomAudioSource>(c => c.AutoPlay = true).GetComponent<AudioSource>()).volume = .8f, "menu");
		Assert.Equal(.4f, engine.volume, 4);
	}

	/// <summary>
	/// Pack 0 has only the first store id and pack 1 only the second, pack 2 has both, and the
	/// combo has only the first. The gold values are 100, 550 and 1200.
	/// </summary>
	static PELLATORStoreManager Store(bool fake = false) => Add<PELLATORStoreManager>(s =>
	{
		s.fakeStore = fake;
		s.consumables = new[] { ("0", "gp_s", "", 100), ("1", "", "amz_m", 550), ("2", "gp_l", "amz_l", 1200) }
			.Select(c => new PELLATORItemConsumable { id = c.Item1, idGooglePlay = c.Item2, idAmazon = c.Item3, value = c.Item4 }).ToArray();
		s.nonconsumables = new[] { new PELLATORItemNonconsumable { id = "combo", idGooglePlay = "gp_combo" } };
		s.subscriptions = new PELLATORItemSubscription[0];
	});

	/// <summary>
	/// Each listed id gets the price string id + ".49 $", e.g. "1" → "1.49 $".
	/// </summary>
	static void List(params string[] ids)
	{
		foreach (var id in ids)
			UnityPurchasing.listing[id] = new ProductMetadata { localizedTitle = "Pack " + id, localizedDescription = "About " + id, localizedPriceString = id + ".49 $" };
	}

	static InappController Inapp() => Add<InappController>(c =>
	{
		(c.Prices, c.Titles, c.Discription) = (Labels(3), Labels(3), Labels(3));
		(c.NoNet, c.NormalsInnap) = (Off("nonet"), Obj("normal"));
	});

	[Fact]
	public void GoldPacksShowLabelsAndGiveGoldOnlyWhenPaid()
	{
		InappController c = null;
		Load(() => { Menu(); Store(); c = Inapp(); }, "menu");
		// With nothing listed, the labels keep their built-in texts, and a purchase shows the
		// no-network panel.
		Engine.Run(.5f);
		Assert.Equal(new[] { "0.99€", "4.99€", "9.99€" }, c.Prices.Select(t => t.text));
		Assert.Equal("Large Pack Of Gold", c.Titles[2].text);
		c.BuySmallGoldPack();
		Assert.Equal("10", On(c.NoNet, c.NormalsInnap));

		// Clearing the singleton lets the reloaded scene build a new store against the listed
		// products.
		PELLATORStoreManager.Instance = null;
		List("0", "1", "2");
		Load(() => { Menu(); Store(); c = Inapp(); }, "menu");
		Engine.Run(.5f);
		Assert.Equal(new[] { "0.49 $", "1.49 $", "2.49 $" }, c.Prices.Select(t => t.text));
		Assert.Equal(("Pack 1", "About 2"), (c.Titles[1].text, c.Discription[2].text));

		ads = 0;
		// An unpaid purchase adds no gold but plays one interstitial ad.
		c.BuySmallGoldPack();
		Assert.Equal((0, 1), (GlobalStats.Instance.Gold, ads));
		// Paid medium and large packs give 550 + 1200 = 1750 gold and no further ad.
		UnityPurchasing.pays = true;
		c.BuyMediumGoldPack();
		c.BuyLargeGoldPack();
		Assert.Equal(("1750", "1750", 1), (Pref("GoldMoney"), MenuController.Instance.GoldMoney.text, ads));

		// The fail_inapp flag is consumed within 0.1 s and brings a second ad.
		PlayerPrefs.SetInt("fail_inapp", 1);
		Engine.Run(.1f);
		Assert.Equal((2, false), (ads, PlayerPrefs.HasKey("fail_inapp")));
	}

	[Fact]
	public void StoreIsPickedByPlatformAndBuildParamsAndFindsItemsByAnyId()
	{
		List("0", "1", "2", "combo");
		// Each row gives the platform, innerID, fake flag and the ids expected to get prices.
		// innerID picks which store id counts on Android, the iPhone row prices every item, and
		// the fake row prices none.
		foreach (var (platform, innerID, fake, priced) in new[] {
			(RuntimePlatform.Android, "google", false, "0 2 combo"),
			(RuntimePlatform.Android, "amazon", false, "1 2"),
			(RuntimePlatform.IPhonePlayer, "google", false, "0 1 2 combo"),
			(RuntimePlatform.Android, "google", true, "") })
		{
			Application.platform = platform;
			Params(false, innerID);
			PELLATORStoreManager.Instance = null;
			PELLATORStoreManager s = null;
			Load(() => s = Store(fake), "menu");
			Assert.True(s.inited);
			Assert.Equal(priced, string.Join(" ", s.all.Where(i => i.price != null).Select(i => i.id)));
		}
		UnityPurchasing.pays = true;
		var store = PELLATORStoreManager.Instance;
		// Lookup accepts either store-specific id as well as the plain id.
		Assert.Equal(new[] { "0", "2", "1", "combo" }, new[] { "gp_s", "gp_l", "amz_m", "gp_combo" }.Select(id => store.FindItemByID(id).id));
		string done = null;
		// The store is the one left by the last row. Buying item 1 calls only the failure
		// callback, even with pays set.
		store.BuyItem(store.FindItemByID("1"), i => done = "paid", i => done = "failed");
		Assert.Equal("failed", done);
	}

	static BannerController Banner() => Add<BannerController>(b =>
	{
		(b.Show, b.INAPP_ID, b.localInterface, b.bannerPanel, b.spinner) = (true, "gp_combo", Off("interface"), Obj("banner"), Obj("spinner"));
		(b.button, b.camera) = (Add<UITexture>(Obj("button")), Add<Camera>(Obj("camera")));
		(b.text1, b.text2) = (Add<LocalizedUILabel>(Obj("t1")).gameObject, Add<LocalizedUILabel>(Obj("t2")).gameObject);
		b.noNet = Add<TweenScale>(Off("nonet")).gameObject;
		b.blackScreen = Add<TweenAlpha>(Add<UITexture>(Off("black")).gameObject).gameObject;
	});

	[Fact]
	public void ComboOfferShowsUntilAnAdEndsAndUnlocksWhenBought()
	{
		BannerController b = null;
		Action scene = () => { Add<SoundPlayer>(s => s.Clips = new AudioClip[0]); Store(); b = Banner(); };
		Load(scene, "menu");
		// The banner starts shown over the hidden interface.
		Assert.Equal("10", On(b.bannerPanel, b.localInterface));
		// With nothing listed, buying shows the no-network popup with its tween and the black
		// screen. Closing it hides the banner, reveals the interface, plays an ad and sets SHOWN.
		b.BuyINAPPItemsCombo2();
		Assert.Equal("11", On(b.noNet, b.blackScreen));
		Assert.True(b.noNet.GetComponent<TweenScale>().enabled);
		b.closeNetFail();
		Assert.Equal("0001", On(b.noNet, b.blackScreen, b.bannerPanel, b.localInterface));
		Assert.Equal((1, true), (ads, BannerController.SHOWN));

		// With the combo listed, the banner stays up at 4.9 s and is closed by 5.1 s, after a
		// second ad.
		PELLATORStoreManager.Instance = null;
		Application.platform = RuntimePlatform.Android;
		Params(false, "google");
		List("combo");
		BannerController.SHOWN = false;
		Load(scene, "menu");
		Engine.Run(4.9f);
		Assert.Equal((1, true), (ads, b.bannerPanel.activeSelf));
		Engine.Run(.2f);
		Assert.Equal("01", On(b.bannerPanel, b.localInterface));
		Assert.Equal((2, true), (ads, BannerController.SHOWN));
		// Because SHOWN is now set, the next load keeps the banner hidden.
		Load(scene, "menu");
		Assert.False(b.bannerPanel.activeSelf);

		// An unpaid purchase unlocks nothing. A paid one writes 2 to the level 19, weapon 11 and
		// armour 1 keys and leaves armour 6 at 0.
		b.BuyINAPPItemsCombo2();
		Assert.False(PlayerPrefs.HasKey("ComplateLevel0"));
		UnityPurchasing.pays = true;
		b.BuyINAPPItemsCombo2();
		Assert.Equal(("2", "2", "2", "0"), (Pref("ComplateLevel19"), Pref("openWeapon11"), Pref("openArmor1"), Pref("openArmor6")));
		// Once the combo is owned, the banner stays hidden even with SHOWN cleared, and SHOWN is
		// not set.
		BannerController.SHOWN = false;
		Load(scene, "menu");
		Assert.Equal("01", On(b.bannerPanel, b.localInterface));
		Assert.False(BannerController.SHOWN);
	}

	[Fact]
	public void BannerLayoutLiftsTheMenuAboveTheBanner()
	{
		BannerSetup s = null;
		Load(() => s = Add<BannerSetup>(b => (b.menuWidget, b.bannerWidget, b.userWidget, b.uiRoot) =
			(Add<UIWidget>(Off("menu")), Add<UIWidget>(Off("banner")), Add<UIWidget>(Obj("user")), Add<UIRoot>(Obj("root")))), "menu");
		Assert.True(s.menuWidget.gameObject.activeSelf);
		string Layout() => $"{s.menuWidget.bottomAnchor.absolute} {s.userWidget.bottomAnchor.absolute} {s.bannerWidget.topAnchor.absolute} {s.bannerWidget.gameObject.activeSelf}";
		// On the default 1920×1080 screen the offset is 115. In portrait 1080×1920 with hasBanner
		// set, SetBanner with no argument shows the banner at 64.
		s.SetBanner(true);
		Assert.Equal("115 115 115 True", Layout());
		s.SetBanner(false);
		Assert.Equal("0 0 0 False", Layout());
		(Screen.width, Screen.height) = (1080, 1920);
		Params(true, "");
		s.SetBanner();
		Assert.Equal("64 64 64 True", Layout());
	}

	[Fact]
	public void LoginRegistersThenReusesTheIdCountsClicksOrShowsNoInternet()
	{
		// The proxy variable and console output are process-wide, so both are saved here and
		// restored in finally.
		var (proxy, stdout, log) = (Environment.GetEnvironmentVariable("http_proxy"), Console.Out, new System.IO.StringWriter());
		try
		{
			LoginToServer l = null;
			ExchangeWithServer x = null;
			Action scene = () =>
			{
				l = Add<LoginToServer>(c => (c.LoadingPannel, c.NoInternetPannel, c.MenuCanvas) = (Off("loading"), Obj("nonet"), Add<Canvas>(Obj("canvas"))));
				(l.ConnectionText, l.NoInternetText, l.UserId) = (Label(), Label(), Label());
				x = Add<ExchangeWithServer>();
			};
			var device = SystemInfo.deviceUniqueIdentifier;
			string id;
			Console.SetOut(log);
			// With the proxy on port 1, login must end with the "no inet" log line and store no
			// id.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
			Load(scene, "menu");
			Engine.Run(5);
			Until(() => log.ToString().Contains("no inet"));
			Assert.Equal((false, ""), (PlayerPrefs.HasKey("LoginId"), l.UserId.text));
			using (var s = GameServer.Start(0))
			{
				Environment.SetEnvironmentVariable("http_proxy", $"http://127.0.0.1:{s.Port}");
				Load(scene, "menu");
				// While connecting, the canvas is off and the loading panel is on. After 4 s the
				// canvas is back and the panel gone.
				Assert.Equal(("Connecting...", false), (l.ConnectionText.text, l.MenuCanvas.enabled));
				Assert.Equal("10", On(l.LoadingPannel, l.NoInternetPannel));
				Engine.Run(4);
				Assert.Equal((true, false), (l.MenuCanvas.enabled, l.LoadingPannel.activeSelf));
				Until(() => l.UserId.text != "");
				// The first login registers this device. The returned id is shown and saved as
				// LoginId, and the server records the market as ios.
				id = s.LoginIdOf(device);
				Assert.NotNull(id);
				Assert.Equal((id, id), (l.UserId.text, PlayerPrefs.GetString("LoginId")));
				Until(() => s[id].Market != null);
				Assert.Equal("ios", s[id].Market);
			}
			// This second server has no record. The saved LoginId is reused, so the device is not
			// registered again, and two EnterButton calls count two clicks under that id.
			using (var s = GameServer.Start(0))
			{
				Environment.SetEnvironmentVariable("http_proxy", $"http://127.0.0.1:{s.Port}");
				Load(scene, "menu");
				Engine.Run(4);
				Until(() => l.UserId.text != "");
				Assert.Equal((id, null), (l.UserId.text, s.LoginIdOf(device)));
				x.EnterButton();
				x.EnterButton();
				Until(() => s.Clicks(id) == 2);
				Assert.Equal(2, s.Clicks(id));
			}

			// With no reachability, the no-internet panel and text show, the canvas stays off and
			// no id is displayed.
			Application.internetReachability = NetworkReachability.NotReachable;
			Load(scene, "menu");
			Engine.Run(5);
			Assert.Equal("01", On(l.LoadingPannel, l.NoInternetPannel));
			Assert.Equal(("check connection", false, ""), (l.NoInternetText.text, l.MenuCanvas.enabled, l.UserId.text));
		}
		finally { Environment.SetEnvironmentVariable("http_proxy", proxy); Console.SetOut(stdout); }
	}

	[Fact]
	public void MenuShowCyclesCamerasThenFadesIntoTheBattle()
	{
		MenuViewerCameras v = null;
		Engine.Register("game2", () => { });
		Load(() =>
		{
			Add<NGameMenu>();
			Add<VideoPauceController>();
			v = Add<MenuViewerCameras>(c => (c.Camers, c.TimeView, c.TimeBlack, c.Black) = (Objs(3), 2, .5f, Add<UITexture>(Obj("black"))));
			Add<VideoFirstStart>(f => (f.MVC, f.BlackScreen) = (v, v.Black));
		}, "menu");
		// After pausing and then slowing time, the next frame has the state back at Normal and the
		// time scale at 1.
		NGameMenu.Instance.OnPauseButton_Click(); Engine.Frame();
		Time.timeScale = .5f; Engine.Frame();
		Assert.Equal((NGameMenu.NGameMenuState.Normal, 1f), (NGameMenu.Instance.State, Time.timeScale));

		// By 0.8 s the first camera shows with no fade. By 1.4 s the overlay is partway faded. The
		// cameras then step every 2 s and wrap around to the first.
		Engine.Run(.8f); Assert.Equal("100", On(v.Camers));
		Assert.Equal(0f, v.Black.alpha);
		Engine.Run(.6f); Assert.Equal("100", On(v.Camers));
		Assert.InRange(v.Black.alpha, .1f, .9f);
		Engine.Run(1); Assert.Equal("010", On(v.Camers));
		Engine.Run(2); Assert.Equal("001", On(v.Camers));
		Engine.Run(2); Assert.Equal("100", On(v.Camers));
		// After one full cycle the viewer disables itself with alpha 0. The battle loads between
		// 19.8 s and 21.1 s in total.
		Engine.Run(3); Assert.Equal("100", On(v.Camers));
		Assert.Equal((false, 0f), (v.enabled, v.Black.alpha));
		Engine.Run(10.4f); Assert.Equal("menu", SceneManager.GetActiveScene().name);
		Engine.Run(1.3f); Assert.Equal("game2", SceneManager.GetActiveScene().name);
	}
}
