/*
 * Xunit play-mode tests that build small scenes in code and step a simulated engine clock to check
 * game modes, traps, sounds, tweens, UI helpers, camera and ads. Most tests call Arena, which
 * loads a battle scene, puts the player's car at the origin, adds extra sound clips and then runs
 * the test's own setup callback. Objects made in that callback are captured into locals, so they
 * can only be read after Arena returns. Times passed to Engine.Run add up within a test, so
 * changing one step shifts every later check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests : GameTest
{
	/// <summary>
	/// Clip names appended to the SoundPlayer in Arena, so the modes can play them and Played can
	/// count them.
	/// </summary>
	static readonly string[] clips = { "_12point+", "_12point-", "15jumper", "14drill_out", "8explosion1", "8explosion2", "Amazing", "spark1", "spark2", "spark3", "robot_step" };
	/// <summary>
	/// Shared effect prefab put into every destruction and particle slot of cars, bots and traps;
	/// each Arena call makes it anew.
	/// </summary>
	static GameObject fx;
	/// <summary>
	/// Player's ArmorBeh, set by Arena; its parent object is the car body that carries the
	/// Rigidbody.
	/// </summary>
	static ArmorBeh player;

	/// <summary>
	/// Resets static state before each test: QDamage goes back to 1 so an earlier ultimate cannot
	/// scale damage here, and the OSXHandler singleton is cleared for the UI test.
	/// </summary>
	public ModeTests() { UltimateAttack.QDamage = 1; OSXHandler.Instance = null; }

	static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

	/// <summary>
	/// Builds a car object named and tagged by tag, with a 1000 kg Rigidbody, and a CarUserControl
	/// enabled only for Player. The returned ArmorBeh sits on a child box named ArmorCollider, with
	/// no armor parts and fx in every effect slot, so callers reach the car through
	/// transform.parent.
	/// </summary>
	static ArmorBeh Car(string tag, Vector3 at, float hp = 1000)
	{
		var car = Obj(tag, tag, null, typeof(Rigidbody), typeof(CarUserControl));
		car.GetComponent<Rigidbody>().mass = 1000;
		car.GetComponent<CarUserControl>().enabled = tag == "Player";
		car.transform.position = at;
		return Add<ArmorBeh>(Box("ArmorCollider", at, car).gameObject, a => { a.MaxHp = hp; a.Armor = new GameObject[0]; a.Player = tag == "Player"; a.ChangeParticlesLow = a.DestroyPartsLow = a.DestroyPart = fx; });
	}

	/// <summary>
	/// Makes an enemy from a Bot-tagged car: body armor, an enemy bar with a Slider, four smoke
	/// particle systems and a BotControl on the car object, which is also stored in the armor's
	/// BotController.
	/// </summary>
	static BotControl Bot(Vector3 at, float hp = 1000)
	{
		var a = Car("Bot", at, hp);
		a.ArmorType = ArmorBeh.enArmorType.body;
		a.EnemyBar = Engine.Prefab("bar", typeof(RectTransform), typeof(Slider));
		a.BodyParticles = Enumerable.Range(0, 4).Select(i => Add<ParticleSystem>(Obj("smoke", null, a.gameObject))).ToArray();
		return a.BotController = Add<BotControl>(a.transform.parent.gameObject, b => { b.NormalBot = true; b.DieBot = b.DieBotLow = fx; });
	}

	/// <summary>
	/// Empty marker turned by yaw degrees about Y; position is set after parenting, so it is a
	/// world position even under a parent.
	/// </summary>
	static Transform Point(Vector3 at, float yaw = 0, GameObject parent = null)
	{
		var t = Obj("point", null, parent).transform;
		t.position = at;
		t.eulerAngles = V(0, yaw, 0);
		return t;
	}

	/// <summary>
	/// Mounts the weapon as a child point of the car at a world position; WeaponsDamage uses the
	/// same object as MainCheck. The dps argument is stored in BotName, and the DPS test passes 0,
	/// 1 and 10 there.
	/// </summary>
	static Shoker Shoker(Component car, Vector3 at, float damage, int dps = 10, float yaw = 0)
	{
		var w = Point(at, yaw, car.gameObject).gameObject;
		Add<WeaponsDamage>(w, d => d.MainCheck = w);
		return Add<Shoker>(w, s => { s.Damage = damage; s.BotName = dps; });
	}

	/// <summary>A battle scene (Battle()) with the player's car at the origin, a canvas and the mode clips.</summary>
	static void Arena(Action more, string scene = "game2") => Load(() =>
	{
		// fx must exist before the player car is built, because Car copies it into the armor.
		fx = Engine.Prefab("fx");
		Obj("canvas", "MainCanvas");
		// player is set before more() runs, so setup callbacks can mount weapons on it.
		Battle(player = Car("Player", Vector3.zero));
		var s = GameObject.Find("SoundPlayer").GetComponent<SoundPlayer>();
		// Each added clip lasts one second; appending keeps the scene's own clips.
		s.Clips = s.Clips.Concat(clips.Select(n => new AudioClip(n, 1))).ToArray();
		more();
	}, scene);

	/// <summary>
	/// The AudioSource is added before T, so T finds a source on its object; set may be null, as
	/// the SoundCostil call shows.
	/// </summary>
	static AudioSource Source<T>(Action<T> set) where T : Component
	{
		var s = Add<AudioSource>(Obj(typeof(T).Name));
		Add(s.gameObject, set);
		return s;
	}

	static AudioSource Speaker => SoundPlayer.Instance.GetComponent<AudioSource>();
	/// <summary>
	/// Counts only one-shots on the shared SoundPlayer source, by clip name.
	/// </summary>
	static int Played(string clip) => Speaker.oneShots.Count(s => s.clip.name == clip);
	/// <summary>
	/// Reads the ArmorBeh at or under the component, so it works for both a BotControl and an
	/// armor.
	/// </summary>
	static float Hp(Component car) => car.GetComponentInChildren<ArmorBeh>().CurHp;
	/// <summary>
	/// Nearest Rigidbody at or above the component, which is the car body.
	/// </summary>
	static Vector3 Velocity(Component car) => car.GetComponentInParent<Rigidbody>().velocity;
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for an achievement that was never set.
	/// </summary>
	static int Achiv(int n) => PlayerPrefs.GetInt("achivNumber" + n);
	/// <summary>
	/// Win and loss are seen only through the WinLost splash objects being active.
	/// </summary>
	static bool Won => WinLost.Instance.WinSplash.gameObject.activeSelf;
	static bool Lost => WinLost.Instance.LoseSplash.gameObject.activeSelf;

	[Fact]
	public void DpsMeterSharesDamageAndGivesAchievement4ToAWinnerNotAhead()
	{
		BotControl a = null;
		Arena(() =>
		{
			// Bot a has 100 hp and stands 0.9 ahead of the player's weapon; both bots' weapons
			// face the player, and b has NormalBot off.
			a = Bot(V(0, 0, 1.5f), 100);
			Shoker(player.transform.parent, V(0, 0, 0.6f), 1, 0);
			Shoker(a, V(0, 0, 0.9f), 2, 1, 180);
			var b = Bot(V(2, 0, 0));
			b.NormalBot = false;
			Shoker(b, V(0.9f, 0, 0), 5, 10, -90);
		});
		Engine.Run(2.5f);
		var dps = DPSmeter.Instance;
		// a == null relies on Unity's equality for destroyed objects.
		Assert.True(a == null && Won);
		// Only the first two slots got damage, 90 and 180, which make the 270 in AllDamage; the
		// second slider shows 180 / 270 = 2/3.
		Assert.Equal(new float[] { 90, 180, 0, 0, 0 }, dps.BotsDps);
		Assert.Equal(270, dps.AllDamage);
		Assert.Equal(2 / 3f, dps.Sliders[1].value, 4);
		Assert.Equal("90", dps.GetComponentsInChildren<Text>()[0].text);
		// Achievement 4 is stored as 10, as achievements 3 and 14 are below.
		Assert.Equal(10, Achiv(4));
	}

	[Fact]
	public void UltimateDealsTenfoldDamageForActiveTimeThenCoolsDown()
	{
		BotControl a = null, b = null;
		UltimateAttack ult = null;
		var ready = new Color32(0, 255, 0, 255);
		Arena(() =>
		{
			var car = player.transform.parent;
			// 10000 hp keeps both bots alive, so each Loss call measures full damage.
			a = Bot(V(0, 0, 1.5f), 10000);
			b = Bot(V(1.5f, 0, 0), 10000);
			Shoker(car, V(0, 0, 0.6f), 1);
			Shoker(car, V(0.6f, 0, 0), 1, 10, 90);
			ult = Add<UltimateAttack>(u => { u.CdImage = Picture(); u.ReadyColor = ready; u.CdColor = Color.gray; u.UltimateParticle = Obj("aura"); u.ActiveTime = 0.5f; u.Cd = 2; });
		});
		// Hit points each bot loses over the given seconds, as {a, b}.
		float[] Loss(float seconds)
		{
			float ha = Hp(a), hb = Hp(b);
			Engine.Run(seconds);
			return new[] { ha - Hp(a), hb - Hp(b) };
		}
		Assert.Equal(((Color)ready, false), (ult.CdImage.color, ult.UltimateParticle.activeSelf));
		// Baseline: each weapon takes 20 hp off its bot in 0.4 s.
		Assert.Equal(new[] { 20f, 20f }, Loss(0.4f));
		ult.ActiveUltimate();
		// While active, the same 0.4 s costs 200, ten times the baseline, on both weapons.
		Assert.Equal(new[] { 200f, 200f }, Loss(0.4f));
		Assert.True(ult.UltimateParticle.activeSelf && ult.transform.localScale.x > 1);
		Assert.Equal((Color)ult.CdColor, ult.CdImage.color);
		// 0.4 + 0.3 = 0.7 s after activation is past the 0.5 s ActiveTime but inside the 2 s Cd,
		// so the next call must change nothing.
		Engine.Run(0.3f);
		ult.ActiveUltimate();
		Assert.Equal(new[] { 20f, 20f }, Loss(0.4f));
		Assert.Equal((Color)ult.CdColor, ult.CdImage.color);
		// 0.7 + 0.4 + 1 = 2.1 s after activation is past Cd: the image is ready-coloured and the
		// aura is off.
		Engine.Run(1);
		Assert.Equal(((Color)ready, false), (ult.CdImage.color, ult.UltimateParticle.activeSelf));
		// One What clip in total, for the single activation that took effect.
		Assert.Equal(1, Played("What"));
		ult.ActiveUltimate();
		Assert.Equal(new[] { 200f, 200f }, Loss(0.4f));
	}

	[Fact]
	public void FootballScoresBothGoalsSendsBotsBackAndATieWins()
	{
		FootbollController fc = null;
		BallReset ball = null;
		BotControl bot = null;
		// Shared respawn point for the ball and for bots sent back from a goal.
		var spawn = V(0, 0, -8);
		Arena(() =>
		{
			// A goal is a point facing yaw with two children one unit either side along z.
			Transform Goal(float x, float yaw)
			{
				var g = Point(V(x, 0, 0), yaw);
				Point(V(x, 0, -1), yaw, g.gameObject);
				Point(V(x, 0, 1), yaw, g.gameObject);
				return g;
			}
			var respawn = Point(spawn);
			var rb = Add<Rigidbody>(Box("Ball", spawn).gameObject);
			ball = Add<BallReset>(rb.gameObject, r => { r.RestartPos = respawn; r.RB = rb; });
			bot = Bot(V(0, 0, 6));
			// Red checks the goal at x=-10, green the one at x=10; the match lasts 3 s.
			fc = Add<FootbollController>(f => { f.RedCheck = Goal(-10, 90); f.GreenCheck = Goal(10, -90); f.RayLenght = 1; f.RespawnPoint = respawn; f.Timer = 3; f.RedTeam = Label(); f.GreenTeam = Label(); f.TimerLabel = Label(); });
		});
		Engine.Run(0.1f);
		// After 0.1 s, 2.9 s remain, shown as 00:02.
		Assert.Equal("00:02", fc.TimerLabel.text);
		// Ball 0.8 from the green goal scores for red and returns to spawn.
		ball.transform.position = V(9.2f, 0, 1);
		Engine.Run(0.2f);
		Assert.Equal((1, 0, spawn), (fc.RedScore, fc.GreenScore, ball.transform.position));
		// A bot near the red goal is sent back to spawn within 0.6 s.
		bot.transform.position = V(-9.2f, 0, -1);
		Engine.Run(0.6f);
		Assert.Equal(spawn, bot.transform.position);
		ball.transform.position = V(-9.2f, 0, 1);
		Engine.Run(0.2f);
		// Ball at the red goal gives green its point; both goals play the same clip, so it counts
		// 2.
		Assert.Equal(("1", "1", 2), (fc.RedTeam.text, fc.GreenTeam.text, Played("_12point+")));
		// Ball below the field is put back at spawn in the same frame and held kinematic briefly.
		ball.transform.position = V(3, -7, 3);
		Engine.Frame();
		Assert.Equal((spawn, true), (ball.transform.position, ball.RB.isKinematic));
		Engine.Run(0.2f);
		Assert.False(ball.RB.isKinematic || Won);
		// About 3.3 s have passed, so the 3 s timer ended at 1:1, which counts as a win.
		Engine.Run(2);
		Assert.True(Won && !Lost);
	}

	[Fact]
	public void FlagsCarriedHomeByPlayerAndBotsAndMoreBotPointsLose()
	{
		FlagBeh red = null, green = null;
		BotControl b1 = null, b2 = null;
		Transform redBase = null, greenBase = null;
		Arena(() =>
		{
			// Red base is 3 from the player; green base is 60 away, with b1 beside it.
			redBase = Point(V(0, 0, 3));
			greenBase = Point(V(60, 0, 0));
			b1 = Bot(V(60, 0, 3));
			b2 = Bot(V(60, 0, -30));
			// Both bots get BotsLevelNormal with empty TargetsBots; the test reads b1's target as
			// flags move.
			foreach (var b in new[] { b1, b2 }) Add<BotsLevelNormal>(b.gameObject, l => l.TargetsBots = new Transform[0]);
			// Each flag is a child point of its base, targets the player and knows both bases.
			FlagBeh Flag(Transform at, bool isGreen) => Add<FlagBeh>(Point(at.position, 0, at.gameObject).gameObject, f => { f.Green = isGreen; f.Target = player.transform; f.RedFlagPoint = redBase; f.GreenFlagPoint = greenBase; f.TextScore = Label(); });
			red = Flag(redBase, false);
			green = Flag(greenBase, true);
			Add<FlagController>(f => { f.TimerLabel = Label(); f.RedFc = red; f.GreenFc = green; f.Timer = 3; });
		});
		var car = player.transform.parent;
		var ai = b1.GetComponent<BotsLevelNormal>();
		Engine.Run(1.05f);
		// After about a second, the player holds the red flag, b1 the green one, and b1 heads for
		// the red base.
		Assert.Equal((car, b1.transform, redBase), (red.transform.parent, green.transform.parent, ai.target));
		car.position = greenBase.position;
		b1.transform.position = redBase.position;
		Engine.Run(0.3f);
		// Both captures score 1, and each point clip plays once.
		Assert.Equal(("1", "1", 1, 1), (red.TextScore.text, green.TextScore.text, Played("_12point-"), Played("_12point+")));
		// Both flags are back at their bases and b1 now targets the green flag.
		Assert.Equal((redBase, greenBase, green.transform), (red.transform.parent, green.transform.parent, ai.target));
		// b2 comes within reach of the green flag, takes it, then carries it to the red base.
		b2.transform.position = V(60, 0, -2);
		Engine.Run(0.3f);
		Assert.Same(b2.transform, green.transform.parent);
		b2.transform.position = V(0, 0, 1);
		Engine.Run(0.3f);
		// Bots lead 2 to 1, but only 1.95 s of the 3 s timer have passed.
		Assert.Equal((1, 2, false), (red.Score, green.Score, Lost));
		// 1.95 + 1.2 = 3.15 s passes the timer, and with more bot points the player loses.
		Engine.Run(1.2f);
		Assert.True(Lost && !Won);
	}

	[Fact]
	public void RaceFinishAfter130SecondsGoesToTheFirstLiveCarInOrder()
	{
		GameObject wreck = null;
		Arena(() =>
		{
			wreck = Obj("wreck");
			var bot = Bot(V(5, 0, 5));
			// The first target is destroyed right after loading, leaving the player's car first
			// among live targets.
			Add<FinishController>(f => { f.transform.position = V(5, 0, 0); f.Targets = new[] { wreck.transform, player.transform.parent, bot.transform }; });
		}, "race");
		UnityEngine.Object.Destroy(wreck);
		// 129 s in 0.1 s steps; no result may show before 130 s.
		Engine.Run(129, 0.1f);
		Assert.False(Won || Lost);
		// By 131 s the player has won, and no loss shows afterwards.
		Engine.Run(2, 0.1f);
		Assert.True(Won);
		Engine.Run(1, 0.1f);
		Assert.False(Lost);
	}

	[Fact]
	public void MinibotsSpawnForBothSidesAndTheEleventhEnemyWins()
	{
		BotSpawnPizduks enemies = null;
		GameObject[] items = null;
		Transform spawn = null;
		// Minibot prefab tagged Bot; enemy sets NormalBot.
		GameObject Mini(string name, bool enemy)
		{
			var m = Engine.Prefab(name, typeof(CarController), typeof(BotControl));
			m.tag = "Bot";
			m.GetComponent<BotControl>().NormalBot = enemy;
			return m;
		}
		Arena(() =>
		{
			// Player minibots must appear at the object tagged SpawnPoint.
			spawn = Point(V(-20, 0, 0));
			spawn.tag = "SpawnPoint";
			var allies = new[] { Mini("allyA", false), Mini("allyB", false) };
			GameObject Button()
			{
				var b = Engine.Prefab("button", typeof(RectTransform));
				var icon = Add<Image>(Obj("icon", null, b, typeof(RectTransform)));
				Add<RandomBot>(b, r => { r.AllMiniBots = allies; r.Chance = new[] { 50f, 100f }; r.AllImage = new[] { Art("a"), Art("b") }; r.curImage = icon; });
				return b;
			}
			Add<PlayerSpawnPizduks>(p => { p.MiniBotsButton = new[] { Button(), Button() }; p.SpawnOnParent = Obj("panel").transform; });
			enemies = Add<BotSpawnPizduks>(s => { s.MiniBots = new[] { Mini("enemyA", true), Mini("enemyB", true) }; s.SpawnPosition = Point(V(20, 0, 0)); s.Score = Label(); });
			// Three inactive items; Stamina must leave exactly one active.
			Add<Stamina>(s => s.RandomItem = items = Objs(3, false));
		});
		Assert.Single(items, i => i.activeSelf);
		// After 3.1 s exactly one button exists, found by scanning untagged objects for RandomBot.
		Engine.Run(3.1f);
		var button = GameObject.FindGameObjectsWithTag("Untagged").Select(o => o.GetComponent<RandomBot>()).Single(r => r != null);
		// The icon's sprite gives the index of the picked ally.
		int pick = Array.IndexOf(button.AllImage, button.curImage.sprite);
		Assert.InRange(pick, 0, 1);
		button.Spawn();
		Engine.Frame();
		// The button is destroyed, but its C# fields stay readable in the next line.
		Assert.True(button == null);
		Assert.Equal(spawn.position, GameObject.Find(button.AllMiniBots[pick].name).transform.position);
		// Frames of 0.1 s until the enemy score reads 11; fails if the player wins first or 200 s
		// pass.
		while (enemies.Score.text != "11")
		{
			Assert.False(Won || Time.time > 200);
			Engine.Frame(0.1f);
		}
		Engine.Frame(0.1f);
		// One frame later the player has won and GlobalStats counts 111 enemies.
		Assert.Equal((true, 111), (Won, GlobalStats.Instance.Enemys));
	}

	[Fact]
	public void TrapsFireOnNearbyCarsLaunchThemAndPlayTweens()
	{
		ButTrap near = null, far = null;
		SpringsArmor spring = null, idle = null;
		BotControl onSpring = null, side = null;
		Podkidivalka jumper = null;
		Arena(() =>
		{
			// Each trap is a point with a disabled 0.5 s TweenPosition to a second spot; set may
			// be null.
			T Trap<T>(Vector3 at, Vector3 to, Action<T> set) where T : Component
			{
				var t = Add(Point(at).gameObject, set);
				Add<TweenPosition>(t.gameObject, p => { p.from = at; p.to = to; p.duration = 0.5f; p.enabled = false; });
				return t;
			}
			// near is 5 ahead of the player's car, far 50 away; only near uses a dust prefab that
			// can be found by name.
			near = Trap<ButTrap>(V(3, 2, 5), V(3, -1, 5), b => b.DestroyParticles = Engine.Prefab("dust"));
			far = Trap<ButTrap>(V(50, 2, 5), V(50, -1, 5), b => b.DestroyParticles = fx);
			// spring has a bot on it and a 1 s delay; idle has no bot near.
			spring = Trap<SpringsArmor>(V(10, 0, 20), V(10, 0.2f, 20), s => s.Delay = 1);
			idle = Trap<SpringsArmor>(V(20, 0, 20), V(20, 0.2f, 20), null);
			onSpring = Bot(V(10, 1, 20));
			side = Bot(V(3, 0, 0));
			// Pad 1.1 behind the origin with a child point 3 to its side, near where side stands.
			var pad = Point(V(0, 0, -1.1f)).gameObject;
			Point(V(3, 0, -1.1f), 0, pad);
			jumper = Add<Podkidivalka>(pad, p => { p.MainCheck = pad; p.Anim = Add<Animator>(); });
		});
		var car = player.transform.parent;
		// Velocities are set right after loading: the player's car (-80,80,0), the bot on the
		// spring (0,30,60).
		Assert.Equal((V(-80, 80, 0), V(0, 30, 60)), (Velocity(car), Velocity(onSpring)));
		Engine.Run(0.6f);
		// Within 0.6 s the pad's Animator got shoot and achievement 16 became 1.
		Assert.Equal((true, 1), (jumper.Anim.GetBool("shoot"), Achiv(16)));
		// near played its tween to the low spot; far had no car near and stayed.
		Assert.Equal((V(3, -1, 5), V(50, 2, 5)), (near.transform.position, far.transform.position));
		Assert.Equal((V(10, 0.2f, 20), V(20, 0, 20)), (spring.transform.position, idle.transform.position));
		// Dust appears at (3,0,5), below near's starting spot.
		Assert.Equal(V(3, 0, 5), GameObject.Find("dust").transform.position);
		Engine.Run(0.6f);
		// By 1.2 s the delayed spring has launched its bot upward at 60.
		Assert.Equal(60, Velocity(onSpring).y, 3);
		// With the player's car moved away, the pad fires on the side bot; achievement 16 stays 1.
		car.position = V(0, 0, 8);
		Engine.Run(1);
		Assert.Equal((V(-80, 80, 0), 1), (Velocity(side), Achiv(16)));
		// The jumper clip plays twice, matching the pad's two launches.
		Assert.Equal((1, 2), (Played("14drill_out"), Played("15jumper")));
		Engine.Run(2.5f);
		// At 4.7 s near still exists; by 5.2 s it is gone, while far, never fired, remains.
		Assert.False(near == null);
		Engine.Run(0.5f);
		Assert.True(near == null && far != null);
	}

	[Fact]
	public void ExplosionHurtsCarsWithin5AndTimedTrapsRunOut()
	{
		BotControl close = null, away = null;
		GameObject[] timed = null;
		Arena(() =>
		{
			close = Bot(V(0, 0, 5));
			away = Bot(V(0, 0, 20));
			Add<StenkaPress>();
			timed = new[] { Add<ElectrodsBeh>(e => e.DestroyAfter = 2).gameObject, Add<MyLifeTimeDestroy>().gameObject };
		});
		// Blast at (0,0,2): the player is 2 away, close 3, away 18.
		UnityEngine.Object.Instantiate(Engine.Prefab("blast", typeof(Water)), V(0, 0, 2), Quaternion.identity);
		Engine.Frame();
		// Cars within 5 lose 200 of 1000 hp; the far bot is untouched.
		Assert.Equal(new[] { 800f, 800f, 1000f }, new[] { player.CurHp, Hp(close), Hp(away) });
		// Both near cars get -200 along z, on either side of the blast.
		Assert.Equal(new[] { -200f, -200f, 0 }, new Component[] { player, close, away }.Select(c => MathF.Round(Velocity(c).z, 3)));
		Assert.Equal((1, 1), (Achiv(1), Played("8explosion1") + Played("8explosion2")));
		// DestroyAfter 2 removes ElectrodsBeh by 2.1 s; MyLifeTimeDestroy is gone only by 3.1 s.
		Engine.Run(2.1f);
		Assert.True(timed[0] == null && timed[1] != null);
		Engine.Run(1);
		Assert.True(timed[1] == null);
		// With StenkaPress present, about 24.8 s leaves achievement 14 unset; 0.3 s more, past 25
		// s, sets it to 10.
		Engine.Run(21.7f, 0.1f);
		Assert.Equal(0, Achiv(14));
		Engine.Run(0.3f);
		Assert.Equal(10, Achiv(14));
	}

	[Fact]
	public void RestartReturnsFallenFlippedAndStuckRobotsNotOnesPushingABot()
	{
		Restart fallen = null, flipped = null, stuck = null, pushing = null;
		Arena(() =>
		{
			// Each robot is a Restart on a point at z=30, where it must return.
			Restart Robot(float x) => Add<Restart>(Point(V(x, 0, 30)).gameObject);
			fallen = Robot(-20); flipped = Robot(-10); stuck = Robot(10); pushing = Robot(20);
			// Only flipped gets a ray spot, with ground 1 unit below it.
			flipped.RaySpot = flipped.transform;
			Box("ground", V(-10, -1, 30)).size = V(4, 1, 4);
			// stuck and pushing get a RaysSpot with points 0.2 and 1 to their right.
			foreach (var r in new[] { stuck, pushing })
			{
				var spot = Point(r.transform.position, 0, r.gameObject);
				foreach (var x in new[] { 0.2f, 1f }) Point(r.transform.position + Vector3.right * x, 0, spot.gameObject);
				Add<RestartOnCollisions>(r.gameObject, c => c.RaysSpot = spot.gameObject);
			}
			// stuck will face a wall at z=40; pushing will face a bot with zero acceleration.
			Box("wall", V(10, 0, 40));
			var bot = Bot(V(20, 0, 40));
			bot.GetComponent<CarController>().Acceleration = 0;
			Add<BotsLevelNormal>(bot.gameObject, l => l.TargetsBots = new Transform[0]);
		});
		// Each robot is set up to trigger or not: fallen below the field, flipped upside down, the
		// other two 0.8 short of what they face.
		fallen.transform.position = V(-20, -7, 35);
		flipped.transform.rotation = Quaternion.Euler(0, 0, 180);
		stuck.transform.position = V(10, 0, 39.2f);
		pushing.transform.position = V(20, 0, 39.2f);
		Engine.Frame();
		// A fall is handled in one frame: back at start, achievement 3 set to 10.
		Assert.Equal((V(-20, 0, 30), 10), (fallen.transform.position, Achiv(3)));
		// Placed high above start; within 0.04 s the Amazing clip plays once.
		fallen.transform.position = V(-20, 6, 30);
		Engine.Run(0.04f);
		Assert.Equal(1, Played("Amazing"));
		// The flip is not undone by about 2.9 s but is by about 3.1 s.
		Engine.Run(2.9f);
		Assert.NotEqual(Quaternion.identity, flipped.transform.rotation);
		Engine.Run(0.2f);
		Assert.Equal(Quaternion.identity, flipped.transform.rotation);
		Engine.Run(2);
		// The stuck robot is back at its start; the one against a bot stays put.
		Assert.Equal((V(10, 0, 30), V(20, 0, 39.2f)), (stuck.transform.position, pushing.transform.position));
	}

	[Fact]
	public void RaceRestartKeepsTheRobotsPlaceAlongTheTrack()
	{
		Restart robot = null;
		Arena(() => robot = Add<Restart>(Point(V(0, 1, 30)).gameObject), "race");
		// In the race scene the robot keeps its track x and z but gets height 1 and an upright
		// rotation.
		robot.transform.position = V(40, -7, 90);
		robot.transform.rotation = Quaternion.Euler(0, 0, 90);
		Engine.Frame();
		Assert.Equal((V(40, 1, 90), Quaternion.identity), (robot.transform.position, robot.transform.rotation));
	}

	[Fact]
	public void BattleSoundsPauseWithMenuSwitchOnAttackAndStopOnWin()
	{
		AudioSource music = null, loop = null, costil = null, engine = null, weapon = null;
		BotControl bot = null;
		AudioClip idle = new AudioClip("idle", 1), hit = new AudioClip("hit", 1);
		// Volume 0.5 scales the volumes checked below.
		UserSettings.SetSoundVolume(0.5f);
		Arena(() =>
		{
			// Seven placeholder panels for GameMenuControl's slots.
			var p = Objs(7);
			Add<GameMenuControl>(g => { g.PausePanel = p[0]; g.UserControll = p[1]; g.WinContainer = p[2]; g.LoseContainer = p[3]; g.ShopWindow = p[4]; g.NoInternet = p[5]; g.Normals = p[6]; });
			music = Source<RandomTrack>(t => t.AllClips = new[] { new AudioClip("m1", 60), new AudioClip("m2", 60) });
			loop = Source<CustomAudioSource>(c => { c.AutoPlay = c.CustomLoop = true; c.LoopInterval = 2; c.LoopSounds = new[] { new AudioClip("l1", 1), new AudioClip("l2", 1) }; });
			costil = Source<SoundCostil>(null);
			engine = Source<MyWeaponSoundControl>(m => m.Volume = 0.5f);
			bot = Bot(V(0, 0, 10), 100);
			// 40 damage against a 100 hp bot that stands 10 ahead, out of reach until moved.
			var w = Shoker(player.transform.parent, V(0, 0, 0.6f), 40);
			weapon = Add<AudioSource>(w.gameObject);
			Add<SoundWeaponController>(w.gameObject, s => { s.Idle = idle; s.Hight = hit; });
		});
		Engine.Run(1.1f);
		// Music plays; the loop source has an l clip but is between its 2 s loops.
		Assert.True(music.isPlaying && !loop.isPlaying && loop.clip.name[0] == 'l');
		// Loop is fully 3D, costil follows 0.5, engine 0.5 × 0.5 = 0.25, weapon 0.4 on the idle
		// clip.
		Assert.Equal((1f, 0.5f, 0.25f, 0.4f, idle), (loop.spatialBlend, costil.volume, engine.volume, weapon.volume, weapon.clip));
		NGameMenu.Instance.OnPauseButton_Click();
		Engine.Run(0.1f);
		// Pausing stops time and silences every checked source.
		Assert.Equal((0f, false, false, 0f, 0f), (Time.timeScale, music.isPlaying, loop.isPlaying, costil.volume, weapon.volume));
		NGameMenu.Instance.OnPlayBackButton_Click();
		Engine.Run(0.1f);
		Assert.True(music.isPlaying && loop.isPlaying);
		// Sound off silences the weapon on the next frame.
		UserSettings.SetSoundEnabled(false);
		Engine.Frame();
		Assert.Equal(0f, weapon.volume);
		UserSettings.SetSoundEnabled(true);
		// The bot in front of the weapon switches it to the hit clip.
		bot.transform.position = V(0, 0, 1.5f);
		Engine.Frame();
		Assert.Equal((hit, true), (weapon.clip, weapon.isPlaying));
		// Within 1.2 s the bot dies; on the win the weapon returns to idle and music, loop and
		// engine stop.
		Engine.Run(1.2f);
		Assert.Equal((idle, NGameMenu.NGameMenuState.Win), (weapon.clip, NGameMenu.Instance.State));
		Assert.Equal((false, false, 0f), (music.isPlaying, loop.isPlaying, engine.volume));
	}

	[Fact]
	public void SoundPlayerPlaysNamedClipsAtSetVolumeAndDelayedSoundsEnd()
	{
		AudioSource sfx = null, late = null;
		UserSettings.SetSoundVolume(0.5f);
		Arena(() =>
		{
			// Each RandomSparks plays one spark clip at volume 0.5.
			Add<RandomSparks>(r => r.PlayTime = 0.5f);
			Add<RandomSparks>(r => r.PlayTime = 0.5f);
			// sfx waits 0.5 s and is destroyed after its 1 s clip; late waits the same but is
			// stopped first.
			sfx = Source<CustomAudioSource>(c => { c.AutoPlay = c.DestroyOnEnd = true; c.DelayedStart = 0.5f; });
			sfx.clip = new AudioClip("boom", 1);
			late = Source<CustomAudioSource>(c => { c.AutoPlay = true; c.DelayedStart = 0.5f; });
			late.clip = new AudioClip("hum", 1);
			Add<StepSound>();
			Bot(V(0, 0, 20));
		});
		var shots = Speaker.oneShots;
		// 321 plays at full volume, not scaled by the setting.
		Assert.Contains(("321", 1f), shots.Select(s => (s.clip.name, s.volume)));
		// A delayed source stays disabled until its delay passes.
		Assert.False(sfx.enabled);
		late.GetComponent<CustomAudioSource>().Stop();
		Engine.Run(0.6f);
		Assert.True(sfx.enabled && sfx.isPlaying && !late.isPlaying);
		Assert.Equal(2, shots.Count(s => s.clip.name.StartsWith("spark") && s.volume == 0.5f));
		GameObject.Find("StepSound").GetComponent<StepSound>().PLaySoundStep();
		// The step sound plays through the speaker at 0.6.
		Assert.Equal(("robot_step", 0.6f), (shots.Last().clip.name, shots.Last().volume));
		UserSettings.SetSoundEnabled(false);
		// With sound off, no further one-shots are recorded.
		int count = shots.Count;
		Engine.Run(1);
		Assert.Equal(count, shots.Count);
		Engine.Run(1);
		// Started at 0.5 s with a 1 s clip, sfx is destroyed by 2.6 s.
		Assert.True(sfx == null);
	}

	[Fact]
	public void UTweensMoveAlphaColourPositionAndSizeByStyle()
	{
		UTweenAlpha alpha = null;
		UTweenPosition move = null;
		UTweenScale size = null;
		Image[] images = null;
		Load(() =>
		{
			// The checks imply a 1 s default duration for alpha, move and size.
			alpha = Add<UTweenAlpha>(t => { t.From = 0; t.To = 1; });
			// Colour also tints the child image; ping-pong takes 0.5 s each way.
			var colour = Add<UTweenColor>(Picture("panel").gameObject, t => { t.From = Color.black; t.To = Color.white; t.Duration = 0.5f; t.PlayStyle = UTween.Style.PingPong; });
			images = new[] { colour.GetComponent<Image>(), Picture("child") };
			images[1].transform.parent = colour.transform;
			move = Add<UTweenPosition>(t => { t.To = V(10, 0, 0); t.RePosition = UTweenPosition.PositionStyle.world; t.PlayStyle = UTween.Style.Loop; });
			// Size uses unscaled time, so it keeps going while timeScale is 0.
			size = Add<UTweenScale>(Obj("box", null, null, typeof(RectTransform)), t => { t.To = new Vector2(100, 50); t.CoordScale = UTweenScale.SystemCoord.Absolute; t.unscaledTime = true; });
		});
		var group = alpha.GetComponent<CanvasGroup>();
		var rect = (RectTransform)size.transform;
		Engine.Run(0.5f);
		Assert.InRange(group.alpha, 0.45f, 0.55f);
		Assert.InRange(move.transform.position.x, 4.5f, 5.5f);
		Assert.All(images, i => Assert.InRange(i.color.r, 0.9f, 1));
		Assert.InRange(rect.sizeDelta.x, 45, 55);
		Time.timeScale = 0;
		Engine.Run(0.3f);
		// At timeScale 0 alpha is frozen while size goes from 50 to 80.
		Assert.InRange(group.alpha, 0.45f, 0.55f);
		Assert.InRange(rect.sizeDelta.x, 75, 85);
		Time.timeScale = 1;
		// At 1.25 s: alpha near 1, move looped back to about 2.5, colour about 0.5 (black at 1.0,
		// white at 1.5), size held at 100.
		Engine.Run(0.75f);
		Assert.InRange(group.alpha, 0.95f, 1);
		Assert.InRange(move.transform.position.x, 1.5f, 3.5f);
		Assert.All(images, i => Assert.InRange(i.color.r, 0.3f, 0.7f));
		Assert.InRange(rect.sizeDelta.x, 95, 100);
	}

	[Fact]
	public void UiHelpersFitTintAnimateLocalizeAndCountFrames()
	{
		Image wide = null, bare = null;
		Text loading = null, title = null;
		Text[] texts = null;
		NURotator spinner = null;
		Slider bar = null;
		// OS X platform makes OSXHandler show its label.
		Application.platform = RuntimePlatform.OSXPlayer;
		Load(() =>
		{
			Image Fitted(Sprite art) { var i = Picture(); i.sprite = art; Add<AspectRatioFitter>(i.gameObject); Add<AspectRatioHelper>(i.gameObject); Add<MissingImageColor>(i.gameObject, m => m.color = Color.red); return i; }
			wide = Fitted(Art("wide")); bare = Fitted(null);
			loading = Label(); loading.text = "Loading";
			Add<NULoadingLabel>(loading.gameObject, l => l.Interval = 0.1f);
			spinner = Add<NURotator>(Obj("spinner", null, null, typeof(RectTransform)), r => r.SpeedVector = V(0, 0, -90));
			texts = new[] { Label(), Label() };
			texts[0].text = "0"; texts[1].text = "22";
			foreach (var t in texts) Add<LocalizeUIText>(t.gameObject);
			Add<MyTranslate>((title = Label()).gameObject, m => m.StringName = "14");
			Add<SwitchOffHpBars>((bar = Bar()).gameObject);
			Add<SimpleFpsCounter>();
			Add<OSXHandler>(); Add<OSXHandler>();
		});
		// The wide sprite gives aspect 2; no sprite gives 1 and the red colour.
		Assert.Equal((2f, 1f, Color.white, Color.red), (wide.GetComponent<AspectRatioFitter>().aspectRatio, bare.GetComponent<AspectRatioFitter>().aspectRatio, wide.color, bare.color));
		// Texts 0 and 22 are localized, then LocalizeUIText removes itself.
		Assert.Equal(new[] { "Hit an enemy robot with your weapon.", "Reach level 20." }, texts.Select(t => t.text));
		Assert.True(texts.All(t => t.enabled && t.GetComponent<LocalizeUIText>() == null));
		Assert.Equal("Hold out for 25 seconds against the pressing walls.", title.text);
		// A cleared title is restored within the following frames.
		title.text = "";
		var seen = new List<string>();
		// 40 frames collect each new loading text; dots grow to three, then wrap to none.
		for (int i = 0; i < 40; i++) { Engine.Frame(); if (seen.LastOrDefault() != loading.text) seen.Add(loading.text); }
		Assert.Equal(new[] { "Loading.", "Loading..", "Loading...", "Loading", "Loading." }, seen.Take(5));
		Assert.StartsWith("Hold out", title.text);
		// At -90° per second and the 1.8° per frame this implies, 41 frames leave the spinner
		// about 73.8° short of 360.
		Assert.InRange(spinner.transform.eulerAngles.z, 360 - 41 * 1.8f - 1, 360 - 41 * 1.8f + 1);
		bar.gameObject.SendMessage("OnBecameInvisible");
		Assert.False(bar.enabled);
		bar.gameObject.SendMessage("OnBecameVisible");
		Assert.True(bar.enabled);
		GUI.labels.Clear();
		Engine.Frame();
		// 50 FPS with min and max both 50 fits a fixed frame time.
		Assert.Contains("FPS: 50 (50-50)", GUI.labels);
		Assert.Contains("OS X Build", GUI.labels);
		Time.timeScale = 0.5f;
		Engine.Run(0.6f);
		Assert.Equal("Pause", GUI.labels[GUI.labels.Count - 2]);
		var first = OSXHandler.Instance;
		// The new scene adds another OSXHandler, yet the first one survives as the only one.
		Engine.Register("other", () => Add<OSXHandler>());
		UnityEngine.SceneManagement.SceneManager.LoadScene("other");
		Engine.Frame();
		Assert.Same(first, OSXHandler.Instance);
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.GetComponent<OSXHandler>() != null);
	}

	[Fact]
	public void AutoCamFollowsSetTargetAndMouseOrbitTurnsZoomsAndClamps()
	{
		AutoCam rig = null;
		MouseOrbitImproved orbit = null;
		Transform a = null, b = null;
		Load(() =>
		{
			rig = Add<AutoCam>(c => c.MoveSpeed = 5);
			Add<Camera>(Obj("camera", null, Obj("pivot", null, rig.gameObject)));
			a = Point(V(10, 0, 0));
			b = Point(V(0, 0, -10));
			orbit = Add<MouseOrbitImproved>(o => { o.target = a; o.transform.rotation = Quaternion.Euler(20, 0, 0); });
		});
		Assert.Equal(Vector3.zero, rig.transform.position);
		rig.SetTarget(a);
		Engine.Frame();
		// One frame covers 10 × 5 × 0.02 = 1 unit toward a.
		Assert.Equal(1, rig.transform.position.x, 3);
		Engine.Run(2);
		Assert.True(Vector3.Distance(a.position, rig.transform.position) < 0.01f);
		rig.SetTarget(b);
		Engine.Run(2);
		Assert.True(Vector3.Distance(b.position, rig.transform.position) < 0.01f);

		float Pitch() => orbit.transform.eulerAngles.x;
		float Away() => Vector3.Distance(a.position, orbit.transform.position);
		// The orbit starts at pitch 20, yaw 0 and 5 units from a.
		Assert.Equal((20, 0, 5), (MathF.Round(Pitch(), 2), MathF.Round(orbit.transform.eulerAngles.y, 2), MathF.Round(Away(), 3)));
		void Drag(float x, float y) { Input.touches.Add(new Touch { deltaPosition = new Vector2(x, y) }); Engine.Frame(); Input.touches.Clear(); }
		Drag(1, -5);
		// Drag (1,-5) gives yaw 12 and pitch 32.
		Assert.Equal((12, 32), (MathF.Round(orbit.transform.eulerAngles.y, 2), MathF.Round(Pitch(), 2)));
		Drag(0, -100);
		// Pitch is clamped at 80.
		Assert.Equal(80, Pitch(), 2);
		void Scroll(float by) { Input.axes["Mouse ScrollWheel"] = by; Engine.Frame(); Input.axes.Clear(); }
		// Each scroll unit is 5: -10 stops at the 15 maximum, +10 at the 0.5 minimum, then -1
		// gives 5.5.
		Scroll(-10);
		Assert.Equal(15, Away(), 3);
		Scroll(10);
		Assert.Equal(0.5f, Away(), 3);
		Scroll(-1);
		Assert.Equal(5.5f, Away(), 3);
		// A wall 3 units behind a on the camera side pulls the camera in closer.
		Box("wall", a.position + orbit.transform.rotation * V(0, 0, -3));
		Engine.Frame();
		Assert.True(Away() < 4);
	}

	[Fact]
	public void TestAdShowsAMandatoryAdOnEachPress()
	{
		int shown = 0;
		Action count = () => shown++;
		TestAd ad = null;
		Load(() => ad = Add<TestAd>());
		// Removed before the assertion, so the static event keeps no handler from this test.
		AMEvents.Ad.Interstitial.Impression += count;
		// Each Mandatory call raises one interstitial impression.
		ad.Mandatory(); ad.Mandatory();
		AMEvents.Ad.Interstitial.Impression -= count;
		Assert.Equal(2, shown);
	}
}
