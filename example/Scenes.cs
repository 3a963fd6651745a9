// The game's scenes, built in code: each object with the components and field values that a
// designer sets in Unity's inspector. Art is blank placeholders: textures and clips with a name.
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// These names must match the values the scene flag is given below ("Race", "Menu"); both
	/// training scenes share one builder and differ only by the bool passed in.
	/// </summary>
	public static void register(){
		Engine.Scene("Customize", customize);
		Engine.Scene("Race", race);
		Engine.Scene("Menu", menu);
		Engine.Scene("Training", () => training(false));
		Engine.Scene("TrainingANN", () => training(true));
	}

	// ---- Customize: share the car's budget between the items ----
	static void customize(){
		camera();
		GameObject ok = new GameObject("onOk");
		CarCustomizeMenu menu = new GameObject("CarCustomizeMenu").AddComponent<CarCustomizeMenu>();
		menu.items = new string[]{"accelability", "controlability"};
		// Flags are set before AutoSave so the save holds them; numRetry goes back to 0 for the
		// opening's count in Race, and the scene flag makes LoadSaveData load Race.
		menu.onOk = sequence(ok, setFlag(ok, "numRetry", "0"), setFlag(ok, "scene", "Race"), ok.AddComponent<AutoSave>(), ok.AddComponent<LoadSaveData>());
	}

	// ---- Race: the Player against the NPC along z, from 0 to the goal at 200 ----
	static void race(){
		camera().AddComponent<DebugInfoBox>();

		// Player and NPC are also their tags, so SkillTriggerRadius finds the player by the Player
		// tag; the NPC starts 5 units to its right on x.
		ManualCarController player = car<ManualCarController>("Player", 0, 0);
		GameObject p = player.gameObject;
		p.AddComponent<ParticleSystem>();
		CarStatus status = p.GetComponent<CarStatus>();
		status.statusTag = CarStatus.Player;
		status.waitForGameover = 2;
		// retry(null) leaves the scene flag as it is, so the same scene loads again.
		status.gameover = sequence(p, gameOver(p, "クラッシュ！", "リトライ", retry(null), "メニュー", retry("Menu")));
		SkillAbilityDash dash = p.AddComponent<SkillAbilityDash>();
		dash.se = clip("dash");
		dash.imageEffect = picture("dash effect", 800, 600);
		SkillTriggerButton button = p.AddComponent<SkillTriggerButton>();
		button.chargeTime = 150;
		p.AddComponent<ControllRecorder>();
		CarStatusHUD hud = p.AddComponent<CarStatusHUD>();
		hud.status = status;
		// The HUD's recast meter follows this button's charge.
		hud.trigger = button;
		hud.speedMeterBackground = picture("speed meter background", 200, 20);
		hud.speedMeter = picture("speed meter", 200, 20);
		hud.hpMeterBackground = picture("hp meter background", 200, 20);
		hud.hpMeter = picture("hp meter", 200, 20);
		hud.recastMeterBackground = picture("recast meter background", 100, 20);
		hud.recastMeter = picture("recast meter", 100, 20);

		XMLController npc = car<XMLController>("NPC", 5, 0);
		npc.rawxml = "npc";
		SkillAbilityBomb bomb = npc.gameObject.AddComponent<SkillAbilityBomb>();
		bomb.seShot = clip("bomb shot");
		bomb.seHit = clip("bomb hit");
		SkillTriggerRadius radius = npc.gameObject.AddComponent<SkillTriggerRadius>();
		// With radius 30 and the NPC starting 5 from the player, the bomb trigger is in range from
		// the first frame.
		radius.radius = 30;
		radius.defaultChargeTime = 300;
		radius.chargeTime = 600;

		GameObject thrower = thing("bomb thrower", -20, 150);
		thrower.AddComponent<SkillAbilityBomb>().seShot = clip("bomb shot");
		SkillTriggerTiming timing = thrower.AddComponent<SkillTriggerTiming>();
		timing.defaultCharge = 400;
		timing.chargeTime = 300;

		// A solid wall 2 wide and 200 deep centred at (12, 100): it spans x 11 to 13 and z 0 to
		// 200, beside the whole course.
		box(thing("wall", 12, 100), 2, 200, false);

		// 被弾ゾーン
		GameObject hit = thing("damage zone", 0, 60);
		GameObject warned = new GameObject("warned");
		GameObject alarm = new GameObject("alarm");
		CarStatusDamage damage = hit.AddComponent<CarStatusDamage>();
		damage.amount = 10;
		damage.status = status;
		FlagBranchSequence once = hit.AddComponent<FlagBranchSequence>();
		once.flagName = "warned";
		once.yes = sequence(new GameObject("already warned"));
		// Only the first hit warns: it sets the warned flag, so later hits take the yes branch,
		// which holds no events.
		once.no = sequence(warned, setFlag(warned, "warned", "1"), playSound(warned, "warning"));
		Wait wait = alarm.AddComponent<Wait>();
		wait.second = 0.5f;
		BranchSequence later = hit.AddComponent<BranchSequence>();
		// The alarm plays 0.5 s after every hit.
		later.sequence = sequence(alarm, wait, playSound(alarm, "alarm"));
		// Order: damage first, then the one-time warning, then the delayed alarm; the 20-wide
		// trigger covers x -10 to 10, both cars' lanes.
		box(hit, 20, 2, true).AddComponent<OnHitTrigger>().sequence = sequence(hit, damage, once, later);

		// 操作の記録
		ControllRecorderContloller start = box(thing("record start", 0, 5), 20, 2, true).AddComponent<ControllRecorderContloller>();
		start.mode = true;
		// The pose the recording starts from, at z 6, just past the start line.
		start.defaultTransform = thing("start pose", 0, 6).transform;
		// The finish line at z 190 stops the recording started at z 5, ahead of overkill at 195
		// and the goal at 200.
		box(thing("record finish", 0, 190), 20, 2, true).AddComponent<ControllRecorderContloller>().mode = false;

		box(thing("overkill", 0, 195), 20, 2, true).AddComponent<OverKill>();

		GameObject goal = box(thing("goal", 0, 200), 20, 2, true);
		GameObject won = new GameObject("player goal");
		GameObject lost = new GameObject("npc goal");
		GameObject save = new GameObject("save");
		BgmFade fade = won.AddComponent<BgmFade>();
		fade.filename = "race";
		GoalPoint goalPoint = goal.AddComponent<GoalPoint>();
		// "save" only saves, with no scene load after it.
		goalPoint.playerGoal = sequence(won, fade, message(won, "ゴール！"), choice(won, "記録をセーブしますか？", "セーブする", sequence(save, save.AddComponent<AutoSave>()), "終了", quit()));
		goalPoint.npcGoal = sequence(lost, gameOver(lost, "負けました", "リトライ", retry(null), "終了", quit()));

		GameObject lightning = new GameObject("lightning");
		lightning.AddComponent<Renderer>();
		lightning.AddComponent<LightningObject>().life = 100;

		// 開幕
		GameObject opening = new GameObject("opening");
		FadeOut fadeOut = opening.AddComponent<FadeOut>();
		Wait dark = opening.AddComponent<Wait>();
		dark.second = 0.5f;
		SetBGM bgm = opening.AddComponent<SetBGM>();
		bgm.bgm = clip("race");
		bgm.volume = 0.8f;
		ShowPicture show = opening.AddComponent<ShowPicture>();
		show.id = 1;
		show.picture = picture("course map", 200, 150);
		// The area matches the 200x150 picture, from x 580 to 780; hide takes it down by the same
		// id 1 after the message.
		show.area = new Rect(580, 20, 200, 150);
		DisablePicture hide = opening.AddComponent<DisablePicture>();
		hide.id = 1;
		SetFlagIncremental count = opening.AddComponent<SetFlagIncremental>();
		count.name = "numRetry";
		count.amount = 1;
		BailOut bailOut = opening.AddComponent<BailOut>();
		bailOut.numRetry = 2;
		// ApplySetting runs first so the car takes the saved settings before anything moves; count
		// adds 1 to numRetry before BailOut, set to 2, runs, so the first race after Customize
		// sees 1.
		GameEventSequence seq = sequence(opening, opening.AddComponent<ApplySetting>(), fadeOut, dark, opening.AddComponent<FadeIn>(), bgm, show,
			message(opening, "レース開始！<br/>zでアクセル、xでブレーキ、左右でハンドル、cでダッシュ<br/>NPCより先にゴールへ"), hide, playSound(opening, "start"), count, bailOut);
		seq.freeze = true;
		opening.AddComponent<OnAwakeTrigger>().sequence = seq;
	}

	// ---- Menu ----
	static void menu(){
		camera();
		GameOverMenu menu = new GameObject("GameOverMenu").AddComponent<GameOverMenu>();
		menu.backGroundImage = picture("menu background", 800, 600);
		menu.backGroundMusic = clip("menu");
		menu.items = new MainMenuItem[]{ mainMenuItem("Continue", retry("Race")), mainMenuItem("Quit", quit()) };
	}

	// ---- Training and TrainingANN: cars from a prefab race the course of checkpoints ----
	static void training(bool ann){
		camera();
		// Three checkpoints at z 10, 20 and 30, each 20 wide; only the last, code 4, is the goal.
		checkPoint(1, 10, 20, false);
		checkPoint(2, 20, 20, false);
		checkPoint(4, 30, 40, true);
		Transform startpoint = new GameObject("start point").transform;

		GameObject prefab = new GameObject("Trainee");
		CharacterController cc = prefab.AddComponent<CharacterController>();
		prefab.AddComponent<Renderer>();
		// ann picks the controller; the rest of the prefab is the same for both scenes.
		CarController ctrl = ann ? (CarController)prefab.AddComponent<ANNControllerFunction>() : prefab.AddComponent<XMLControllerFunction>();
		ctrl.controller = cc;
		ctrl.enginePower = 2;
		Engine.Keep(prefab);

		GameObject updater = new GameObject("updater");
		GameEvent evt;
		if(ann){
			GANeuralNetUpdate nn = updater.AddComponent<GANeuralNetUpdate>();
			nn.prefab = prefab;
			nn.startpoint = startpoint;
			nn.numParent = 4;
			nn.numOffspring = 10;
			nn.numGeneration = 5;
			nn.MutateMass = 0.3f;
			nn.previousFitness = 60;
			evt = nn;
		}else{
			((XMLControllerFunction)ctrl).stepFrame = 5;
			GAXMLUpdater xml = updater.AddComponent<GAXMLUpdater>();
			xml.prefab = prefab;
			xml.startpoint = startpoint;
			xml.numParent = 4;
			xml.numOffspring = 10;
			xml.numGeneration = 5;
			xml.numPerGene = 20;
			xml.MutateMass = 0.3f;
			xml.previousFitness = 60;
			evt = xml;
		}
		GameObject done = new GameObject("done");
		// The message follows the updater in the sequence, so it shows once training ends.
		updater.AddComponent<OnAwakeTrigger>().sequence = sequence(updater, evt, message(done, "学習が終わりました"));
	}

	// ---- parts ----
	static AudioClip clip(string name){
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}

	static Texture2D picture(string name, int width, int height){
		Texture2D t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	static GameObject thing(string name, float x, float z){
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, 0, z);
		return g;
	}

	static GameObject camera(){
		GameObject g = new GameObject("Main Camera");
		// Unity finds Camera.main by the MainCamera tag.
		g.tag = "MainCamera";
		g.AddComponent<Camera>();
		g.AddComponent<AudioSource>();
		return g;
	}

	static GameObject box(GameObject g, float width, float depth, bool trigger){
		BoxCollider b = g.AddComponent<BoxCollider>();
		// Height is always 4; width runs along x and depth along z.
		b.size = new Vector3(width, 4, depth);
		b.isTrigger = trigger;
		return g;
	}

	static T car<T>(string tag, float x, float z) where T : CarController {
		GameObject g = thing(tag, x, z);
		// The tag is the name, so the Player and NPC cars can be found by tag.
		g.tag = tag;
		CharacterController cc = g.AddComponent<CharacterController>();
		g.AddComponent<Renderer>();
		// Set false so the car explodes on death rather than when the scene starts.
		g.AddComponent<Detonator>().explodeOnStart = false;
		CarStatus status = g.AddComponent<CarStatus>();
		T ctrl = g.AddComponent<T>();
		ctrl.controller = cc;
		ctrl.status = status;
		return ctrl;
	}

	static void checkPoint(int code, float z, float bonus, bool isGoal){
		CheckPointGA c = box(thing("checkpoint " + code, 0, z), 20, 2, true).AddComponent<CheckPointGA>();
		c.code = code;
		c.bonus = bonus;
		c.isGoal = isGoal;
	}

	/// <summary>
	/// Each call adds another GameEventSequence to g, so one object may hold several; events keep
	/// the order given.
	/// </summary>
	static GameEventSequence sequence(GameObject g, params GameEvent[] events){
		GameEventSequence s = g.AddComponent<GameEventSequence>();
		s.sequence = events;
		return s;
	}

	static SetFlag setFlag(GameObject g, string name, string value){
		SetFlag f = g.AddComponent<SetFlag>();
		f.flag_name = name;
		f.flag_value = value;
		return f;
	}

	static PlaySound playSound(GameObject g, string se){
		PlaySound s = g.AddComponent<PlaySound>();
		s.se = clip(se);
		return s;
	}

	static ShowMessage message(GameObject g, string text){
		ShowMessage m = g.AddComponent<ShowMessage>();
		m.message = text;
		return m;
	}

	static SelectionMenuItem item(string name, GameEventSequence s){
		SelectionMenuItem i = new SelectionMenuItem();
		i.name = name;
		i.sequence = s;
		return i;
	}

	static MainMenuItem mainMenuItem(string name, GameEventSequence s){
		MainMenuItem i = new MainMenuItem();
		i.name = name;
		i.onClick = s;
		return i;
	}

	static Choice choice(GameObject g, string text, string a, GameEventSequence sa, string b, GameEventSequence sb){
		Choice c = g.AddComponent<Choice>();
		c.message = text;
		c.items = new SelectionMenuItem[]{ item(a, sa), item(b, sb) };
		return c;
	}

	static GameOver gameOver(GameObject g, string text, string a, GameEventSequence sa, string b, GameEventSequence sb){
		GameOver o = g.AddComponent<GameOver>();
		o.message = text;
		o.items = new SelectionMenuItem[]{ item(a, sa), item(b, sb) };
		return o;
	}

	// saves the flags, then loads the scene they name (scene, when given, first sets that flag)
	static GameEventSequence retry(string scene){
		// With scene null the scene flag is not touched, so the scene already named there loads
		// again.
		GameObject g = new GameObject("retry " + scene);
		if(scene == null){
			return sequence(g, g.AddComponent<AutoSave>(), g.AddComponent<LoadSaveData>());
		}
		return sequence(g, setFlag(g, "scene", scene), g.AddComponent<AutoSave>(), g.AddComponent<LoadSaveData>());
	}

	static GameEventSequence quit(){
		GameObject g = new GameObject("quit");
		return sequence(g, g.AddComponent<ApplicationExit>());
	}
}
