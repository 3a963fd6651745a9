/*
 * Tests the car scripts end to end: each test builds a scene in World.Load, steps it with
 * Engine.Run, World.Key or Engine.Hold, and checks positions, velocities, hit points, drawn GUI
 * items, captured output and string flags in GlobalVars. World.Car takes the start z as its second
 * argument and World.Box a z, so cars and boxes line up along z.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests {
	/// <summary>
	/// The menu splits a fixed budget: 30 frames of Horizontal move the sliders to 1.2 and 0.8,
	/// which still sum to 2. Pressing z confirms, runs onOk and writes enginepower from the first
	/// item, and rotatespeed and fliction from the second.
	/// </summary>
	[Fact]
	public void CustomizeSharesTheBudgetSavesTheFlagsAndTheCarTakesThem() {
		ManualCarController player = null; ApplySetting apply = null;
		World.Load(() => {
			player = World.Car<ManualCarController>("Player");
			var g = new GameObject("menu");
			apply = g.AddComponent<ApplySetting>();
			g.AddComponent<CarCustomizeMenu>().Set(m => {
				m.items = new[] { "accelability", "controlability" };
				m.onOk = World.Sequence(g.AddComponent<SetFlagIncremental>().Set(i => { i.name = "ok"; i.amount = 1; }));
			});
		});
		GlobalVars.createInstance().SetData("ok", "0");
		Engine.Run(1);
		World.Key("Horizontal", 30);
		var values = Engine.Drawn.Where(d => d.kind == "Slider").Select(d => float.Parse(d.text)).ToArray();
		Assert.Equal(new[] { 1.2f, 0.8f }, values);
		World.Key("z", 5);
		Assert.Equal("1", World.Flag("ok"));
		float accel = float.Parse(World.Flag("enginepower"));
		Assert.Equal(1.2f, accel, 2);
		Assert.Equal(0.8f, float.Parse(World.Flag("rotatespeed")), 2);
		Assert.Equal(0.8f, float.Parse(World.Flag("fliction")), 2);
		apply.Execute();
		// ApplySetting carries the flag into the car: 0.1 × 1.2 gives an engine power of 0.12.
		Assert.Equal(0.1f * accel, player.enginePower, 4);
	}

	/// <summary>
	/// With a box at z 20, z drives the car forward on flat ground, 10 frames of x must cut forward
	/// speed below 70 percent, and Horizontal turns the nose toward +x.
	/// </summary>
	[Fact]
	public void ManualDrivingAcceleratesSteersCrashesAndSelfDestructs() {
		ManualCarController player = null; CarStatus status = null;
		World.Load(() => {
			player = World.Car<ManualCarController>("Player");
			player.status = status = player.gameObject.AddComponent<CarStatus>();
			World.Box(20, false);
		});
		World.Key("z", 30);
		Assert.True(player.transform.position.z > 0);
		Assert.Equal(0, player.transform.position.y);
		float speed = player.getVelocity().z;
		World.Key("x", 10);
		Assert.True(player.getVelocity().z < 0.7f * speed);
		World.Key("Horizontal", 10);
		Assert.True(player.transform.forward.x > 0.1f);
		// Straightened and sent at 100 toward the box, the car must stop short of z 19 and lose
		// hit points.
		player.transform.rotation = Quaternion.identity;
		player.setVelocity(new Vector3(0, 0, 100));
		Engine.Run(20);
		Assert.True(player.transform.position.z < 19);
		Assert.True(status.getHp() < 100);
		// Pressing r self-destructs the car, leaving 0 hit points and no control; World.Output
		// captures what the press prints.
		World.Output(() => World.Key("r"));
		Assert.Equal(0, status.getHp());
		Assert.False(player.getControllable());
	}

	/// <summary>
	/// One replay car reads the controls file written just above, one the asset npc, and one has no
	/// source and must stay at z 40. Throttle 1,0.5 with handle 0 moves the first car forward and
	/// keeps its x at 0.
	/// </summary>
	[Fact]
	public void ReplayPlaysLoadedControlsAndOutputsWhatLoadReads() {
		XMLController fromFile = null, fromAsset = null, standing = null;
		FileIOUtility.saveText(FileIOUtility.getSaveFilePath(), "<XmlController><handle>0</handle><axcel>1,0.5</axcel><boost>0</boost><brake>0</brake></XmlController>");
		World.Load(() => {
			fromFile = World.Car<XMLController>("file");
			fromFile.rawxml = "filechoose";
			fromAsset = World.Car<XMLController>("asset", 20);
			fromAsset.rawxml = "npc";
			standing = World.Car<XMLController>("default", 40);
		});
		Engine.Run(60);
		Assert.Contains("<axcel>1,0.5</axcel>", fromFile.Output());
		Assert.True(fromFile.transform.position.z > 0.1f);
		Assert.Equal(0, fromFile.transform.position.x);
		Assert.Contains("<axcel>1,1,1", fromAsset.Output());
		Assert.Equal(40, standing.transform.position.z);
		standing.Load(fromFile.Output());
		Assert.Equal(fromFile.Output(), standing.Output());
		// The throttle list is comma separated, so a culture with a comma decimal mark could split
		// or misread it. The load is repeated under such a culture, and finally restores the old
		// culture whatever the asserts do.
		var culture = CultureInfo.CurrentCulture;
		var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try {
			standing.Load(fromFile.Output());
			Assert.Contains("<axcel>1,0.5</axcel>", standing.Output());
		} finally { CultureInfo.CurrentCulture = culture; }
	}

	/// <summary>
	/// setWho fills the 3 × 4 hidden-to-output weights: +4 from each hidden unit to output 0, -4 to
	/// output 1 and 0 to the rest. With these weights the car must go straight forward.
	/// </summary>
	[Fact]
	public void NeuralNetDrivesFromItsOutputsAndLearns() {
		var net = new BackPropagation(3, 3, 4);
		for (int h = 0; h < 3; h++) {
			for (int o = 0; o < 4; o++) net.setWho(h, o, o == 0 ? 4 : o == 1 ? -4 : 0);
		}
		ANNController car = null;
		World.Load(() => {
			car = World.Car<ANNController>("ann");
			car.setNeuralNet(net);
		});
		Engine.Run(60);
		Assert.True(car.transform.position.z > 0.1f);
		Assert.Equal(0, car.transform.position.x);

		// The seed is fixed so the check repeats. One pass with input (1, 0) and target 0.1 gives
		// the first error, and 50 more passes must bring it under a tenth of that.
		Utility.setRandomSeed(1);
		var learner = new BackPropagation(2, 3, 1);
		learner.feedForward(new[] { 1f, 0f });
		learner.feedBack(new[] { 0.1f });
		float first = learner.getError();
		for (int i = 0; i < 50; i++) {
			learner.feedForward(new[] { 1f, 0f });
			learner.feedBack(new[] { 0.1f });
		}
		Assert.True(learner.getError() < first / 10);
	}

	/// <summary>
	/// From 100 hit points, damage 30 leaves 70, damage -50 heals but stops at 100 instead of 120,
	/// and damage 200 kills.
	/// </summary>
	[Fact]
	public void DamageHealsCappedAndDeathExplodesHidesAndEndsTheGame() {
		CarStatus status = null; ManualCarController player = null;
		World.Load(() => {
			player = World.Car<ManualCarController>("Player");
			player.gameObject.AddComponent<ParticleSystem>();
			status = player.gameObject.AddComponent<CarStatus>();
			status.waitForGameover = 0.1f;
			status.gameover = World.Sequence(player.gameObject.Flag("over", "1"));
		});
		// Seeded so the early check reads "0". The gameover sequence waits waitForGameover, 0.1 s,
		// which the test places after frame 4 and by frame 7.
		GlobalVars.createInstance().SetData("over", "0");
		status.damage(30);
		Assert.Equal(70, status.getHp());
		status.damage(-50);
		Assert.Equal(100, status.getHp());
		player.setVelocity(new Vector3(0, 0, 10));
		var log = World.Output(() => status.damage(200));
		Assert.Contains("explosion: Player", log);
		Assert.Equal(Vector3.zero, player.getVelocity());
		Assert.False(player.getControllable());
		Assert.Contains("[Player] at (0.0, 0.0, 0.0) hidden", Engine.Report());
		Assert.Null(player.GetComponent<ParticleSystem>());
		Engine.Run(4);
		Assert.Equal("0", World.Flag("over"));
		Engine.Run(3);
		Assert.Equal("1", World.Flag("over"));
	}

	/// <summary>
	/// OverKill on the box at z 0 costs the player 5 while the NPC leads. The NPC's first visit
	/// costs 5, the player's own visit costs nothing, and the NPC's visit after the player's also
	/// costs nothing.
	/// </summary>
	[Fact]
	public void OverKillHurtsThePlayerOnlyWhileTheNpcLeads() {
		CarStatus status = null; XMLController npc = null;
		World.Load(() => {
			status = World.Car<ManualCarController>("Player", -5).gameObject.AddComponent<CarStatus>();
			npc = World.Car<XMLController>("NPC", -5);
			World.Box(0).gameObject.AddComponent<OverKill>().damage = 5;
		});
		// Puts the car on the box for one frame, then back at z -5 for one frame, so each call is
		// a separate visit.
		void Enter(Component car) {
			car.transform.position = Vector3.zero;
			Engine.Run(1);
			car.transform.position = new Vector3(0, 0, -5);
			Engine.Run(1);
		}
		Enter(npc);
		Assert.Equal(95, status.getHp());
		Enter(status);
		Enter(npc);
		Assert.Equal(95, status.getHp());
	}

	/// <summary>
	/// Meters scale with their values: 75 of 100 hit points gives 150 of 200 pixels. A speed of 100
	/// must give 50, and the recast meter must show 40 of 100 pixels after 4 frames.
	/// </summary>
	[Fact]
	public void HudMetersFollowSpeedHpAndCharge() {
		ManualCarController player = null; CarStatus status = null;
		World.Load(() => {
			player = World.Car<ManualCarController>("Player");
			status = player.gameObject.AddComponent<CarStatus>();
			player.gameObject.AddComponent<SkillAbilityDash>();
			var hud = player.gameObject.AddComponent<CarStatusHUD>();
			hud.speedMeter = new Texture2D(200, 20) { name = "speed" };
			hud.hpMeter = new Texture2D(200, 20) { name = "hp" };
			hud.recastMeter = new Texture2D(100, 20) { name = "recast" };
			hud.speedMeterBackground = hud.hpMeterBackground = hud.recastMeterBackground = new Texture2D(200, 20);
			hud.trigger = player.gameObject.AddComponent<SkillTriggerButton>();
			hud.trigger.chargeTime = 10;
		});
		status.damage(25);
		player.setControllable(false);
		player.setVelocity(new Vector3(0, 0, 100));
		Engine.Run(4);
		Assert.Equal(50, World.Drawn("speed").rect.width);
		Assert.Equal(150, World.Drawn("hp").rect.width);
		Assert.Equal(40, World.Drawn("recast").rect.width);
	}

	/// <summary>
	/// The player reaches the goal at z 0 first and the NPC reaches the one at z 10 first; each
	/// goal must keep the result of the first car to arrive.
	/// </summary>
	[Fact]
	public void FirstCarAtTheGoalRunsItsSequenceOnce() {
		ManualCarController player = null; XMLController npc = null;
		World.Load(() => {
			player = World.Car<ManualCarController>("Player", -5);
			npc = World.Car<XMLController>("NPC", -5);
			// foreach gives each pass its own z, so the flags are named won0 and won10.
			foreach (float z in new[] { 0f, 10f }) {
				var goal = World.Box(z).gameObject;
				goal.AddComponent<GoalPoint>().Set(p => {
					p.playerGoal = World.Sequence(goal.Flag("won" + z, "player"));
					p.npcGoal = World.Sequence(goal.Flag("won" + z, "npc"));
				});
			}
		});
		foreach (var (car, z) in new (Component, float)[] { (player, 0), (npc, 0), (npc, 10), (player, 10) }) {
			car.transform.position = new Vector3(0, 0, z);
			Engine.Run(1);
		}
		Assert.Equal("player", World.Flag("won0"));
		Assert.Equal("npc", World.Flag("won10"));
	}

	[Fact]
	public void DebugBoxTogglesWithV() {
		World.Load(() => World.Camera().AddComponent<DebugInfoBox>());
		DebugInfoBox.infos = "lap 1";
		World.Key("v");
		Assert.NotNull(World.Drawn("lap 1"));
		Engine.Run(40);
		World.Key("v");
		Assert.Null(World.Drawn("lap 1"));
	}

	/// <summary>
	/// A bolt with distance 100 and life 5 must appear at height 88, 10 to 110 units across the
	/// ground from the player at the origin, and face the player. It must read false once it is
	/// destroyed 6 frames later.
	/// </summary>
	[Fact]
	public void LightningAppearsAroundThePlayerFacesItAndGoes() {
		LightningObject lightning = null;
		World.Load(() => {
			World.Car<ManualCarController>("Player");
			lightning = World.Add<LightningObject>("lightning");
			lightning.distance = 100;
			lightning.life = 5;
		});
		Engine.Run(1);
		var at = lightning.transform.position;
		float away = Mathf.Sqrt(at.x * at.x + at.z * at.z);
		Assert.Equal(88, at.y);
		Assert.InRange(away, 10, 110);
		Assert.True(Vector3.Distance(at + lightning.transform.forward * Vector3.Distance(at, Vector3.zero), Vector3.zero) < 0.1f);
		Engine.Run(6);
		Assert.False(lightning);
	}

	/// <summary>
	/// Recording starts at the box at z 2 and stops at the box at z 10; the file is deleted first
	/// so only this run is read. Holding 0.5 with z down must give handles that are all 0.5 and
	/// throttles that are all 1; whitespace is stripped for the regex.
	/// </summary>
	[Fact]
	public void RecordingBetweenTheLinesWritesTheControlsFile() {
		ManualCarController player = null; XMLController replay = null;
		World.Load(() => {
			player = World.Car<ManualCarController>("Player");
			player.enginePower = 1;
			player.gameObject.AddComponent<ControllRecorder>();
			var start = World.Box(2).gameObject.AddComponent<ControllRecorderContloller>();
			start.mode = true;
			start.defaultTransform = World.Add<Transform>("start pose");
			World.Box(10).gameObject.AddComponent<ControllRecorderContloller>().mode = false;
			replay = World.Car<XMLController>("replay", 50);
		});
		System.IO.File.Delete(FileIOUtility.getSaveFilePath());
		Engine.Hold("Horizontal", 0.5f);
		World.Key("z", 200);
		replay.Load(FileIOUtility.ReadText(FileIOUtility.getReadFilePath()));
		Assert.Matches("<handle>(0.5,)+0.5</handle><axcel>(1,)+1</axcel>", replay.Output().Replace("\n", "").Replace("\r", "").Replace(" ", ""));
		// A second run at -0.5 must replace the recording, leaving only -0.5 handles.
		player.transform.position = Vector3.zero;
		Engine.Hold("Horizontal", -0.5f);
		World.Key("z", 200);
		replay.Load(FileIOUtility.ReadText(FileIOUtility.getReadFilePath()));
		Assert.Matches("<handle>(-0.5,)+-0.5</handle>", replay.Output().Replace("\n", "").Replace("\r", "").Replace(" ", ""));
	}
}
