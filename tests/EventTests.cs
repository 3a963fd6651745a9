/*
 * Tests the game-event scripts. Steps are components on a GameObject, strung into a
 * GameEventSequence by World.Sequence or built and started by World.Play. Each test advances
 * frames with Engine.Run, presses keys with World.Key or Engine.Hold, and clicks drawn items with
 * World.ClickOn. Results are read from string flags in GlobalVars, drawn GUI items, captured
 * output, the engine report or getComplete. Some flags are seeded with SetData first, so that a
 * count starts at 0 or an early check reads "0".
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests {
	/// <summary>
	/// OnAwakeTrigger starts a frozen sequence that sets first, waits, then sets second. After 40
	/// frames with z held, first is set, second is not and the player hasn't moved. Twenty frames
	/// later second is set and the car has driven, so the freeze ends with the sequence.
	/// </summary>
	[Fact]
	public void SceneStartSequenceRunsInOrderAndFreezesTheCars() {
		ManualCarController player = null;
		World.Load(() => {
			player = World.Car<ManualCarController>("Player");
			World.Car<XMLController>("NPC", 50);
			var g = new GameObject("events");
			var seq = World.Sequence(g.Flag("first", "1"), g.AddComponent<Wait>(), g.Flag("second", "1"));
			seq.freeze = true;
			g.AddComponent<OnAwakeTrigger>().sequence = seq;
		});
		GlobalVars.createInstance().SetData("second", "0");
		Engine.Hold("z", 1);
		Engine.Run(40);
		Assert.Equal("1", World.Flag("first"));
		Assert.Equal("0", World.Flag("second"));
		Assert.False(player.getControllable());
		Assert.Equal(0, player.transform.position.z);
		Engine.Run(20);
		Engine.Hold("z", 0);
		Assert.Equal("1", World.Flag("second"));
		Assert.True(player.transform.position.z > 0);
	}

	/// <summary>
	/// Only the player's touch runs the sequence: the NPC on the box leaves hit points at 100,
	/// while the player's touch costs the 10 set on CarStatusDamage.
	/// </summary>
	[Fact]
	public void TouchingTheTriggerRunsItsSequenceForThePlayerOnly() {
		CarStatus status = null; XMLController other = null;
		World.Load(() => {
			var player = World.Car<ManualCarController>("Player", -3);
			status = player.gameObject.AddComponent<CarStatus>();
			other = World.Car<XMLController>("NPC", -3);
			var box = World.Box(0);
			var damage = box.gameObject.AddComponent<CarStatusDamage>().Set(d => { d.amount = 10; d.status = status; });
			box.gameObject.AddComponent<OnHitTrigger>().sequence = World.Sequence(damage);
		});
		other.transform.position = new Vector3(0, 0, 0);
		Engine.Run(2);
		Assert.Equal(100, status.getHp());
		status.transform.position = new Vector3(0, 0, 0);
		Engine.Run(2);
		Assert.Equal(90, status.getHp());
	}

	/// <summary>
	/// A door flag of "0" sends FlagBranchSequence to no. After SetFlagIncremental adds 1, the flag
	/// reads "1" and the branch goes to yes. BranchSequence runs its child sequence.
	/// </summary>
	[Fact]
	public void FlagsPickTheBranch() {
		SetFlag set = null; SetFlagIncremental add = null; FlagBranchSequence branch = null; BranchSequence child = null;
		World.Load(() => {
			var g = new GameObject("events");
			set = g.Flag("door", "0");
			add = g.AddComponent<SetFlagIncremental>().Set(a => { a.name = "door"; a.amount = 1; });
			branch = g.AddComponent<FlagBranchSequence>().Set(b => {
				b.flagName = "door";
				b.yes = World.Sequence(g.Flag("went", "yes"));
				b.no = World.Sequence(g.Flag("went", "no"));
			});
			child = g.AddComponent<BranchSequence>().Set(b => b.sequence = World.Sequence(g.Flag("child", "ran")));
		});
		set.Execute();
		branch.Execute();
		Assert.Equal("no", World.Flag("went"));
		add.Execute();
		Assert.Equal("1", World.Flag("door"));
		branch.Execute();
		Assert.Equal("yes", World.Flag("went"));
		child.Execute();
		Assert.Equal("ran", World.Flag("child"));
	}

	/// <summary>
	/// The message types "a" after 1 frame and "ab" with a Z prompt after 4, pausing at
	/// &lt;br/&gt;. Pressing z goes on to "abc". Clicking the Z button ends the sequence, after
	/// which nothing is drawn.
	/// </summary>
	[Fact]
	public void MessageTypesOutAndGoesOnWithZOrTheButton() {
		var seq = World.Play(g => new GameEvent[] { g.AddComponent<ShowMessage>().Set(m => m.message = "ab<br/>c") });
		Engine.Run(1);
		Assert.NotNull(World.Drawn("a"));
		Engine.Run(3);
		Assert.NotNull(World.Drawn("ab"));
		Assert.NotNull(World.Drawn("Z"));
		// The Texture2D count taken here must not grow over the next frames, so waiting makes no
		// new textures.
		int textures = Resources.FindObjectsOfTypeAll<Texture2D>().Length;
		Engine.Run(3);
		Assert.Equal(textures, Resources.FindObjectsOfTypeAll<Texture2D>().Length);
		World.Key("z");
		Engine.Run(3);
		Assert.NotNull(World.Drawn("abc"));
		Assert.False(seq.getComplete());
		World.ClickOn("Z");
		Engine.Run(1);
		Assert.True(seq.getComplete());
		Assert.Empty(Engine.Drawn);
	}

	/// <summary>
	/// Each frame of held Vertical moves the cursor once and runs onSelect, so three frames give
	/// moves 3. From A, up (+1) wraps to C, then two downs wrap to A and stop on B. Pressing z then
	/// picks B and sets detected.
	/// </summary>
	[Fact]
	public void ChoiceMovesWrapsAndRunsThePickedItem() {
		Choice choice = null;
		var seq = World.Play(g => new GameEvent[] {
			choice = g.AddComponent<Choice>().Set(c => {
				c.items = new[] { "A", "B", "C" }.Select(n => new SelectionMenuItem { name = n, sequence = World.Sequence(g.Flag("picked", n)) }).ToArray();
				c.onSelect = World.Sequence(g.AddComponent<SetFlagIncremental>().Set(i => { i.name = "moves"; i.amount = 1; }));
				c.onDetect = World.Sequence(g.Flag("detected", "1"));
			}) });
		GlobalVars.createInstance().SetData("moves", "0");
		GlobalVars.createInstance().SetData("detected", "0");
		Engine.Hold("Vertical", 1);
		Engine.Run(1);
		Engine.Hold("Vertical", -1);
		Engine.Run(2);
		Engine.Hold("Vertical", 0);
		World.Key("z");
		Assert.Equal("B", World.Flag("picked"));
		Assert.Equal("3", World.Flag("moves"));
		Assert.Equal("1", World.Flag("detected"));
		Assert.True(seq.getComplete());
		choice.Execute();
		Engine.Run(1);
		World.ClickOn("A");
		Assert.Equal("A", World.Flag("picked"));
	}

	/// <summary>
	/// In a sequence, FadeIn turns the overlay back at 0.04 a frame: 0.4 at frame 10, then 0.32 at
	/// frame 12. After that nothing is drawn and no texture is left behind. Run alone, FadeIn
	/// starts from full, giving 0.96 after one frame.
	/// </summary>
	[Fact]
	public void FadeInTurnsTheFadeOutBackOrFadesAlone() {
		FadeIn alone = null;
		World.Play(g => new GameEvent[] { g.AddComponent<FadeOut>(), g.AddComponent<Wait>().Set(w => w.second = 0.2f), g.AddComponent<FadeIn>() });
		Engine.Run(1);
		int textures = Resources.FindObjectsOfTypeAll<Texture2D>().Length;
		Engine.Run(9);
		Assert.Equal(0.4f, World.Drawn("").alpha, 2);
		Engine.Run(2);
		Assert.Equal(0.32f, World.Drawn("").alpha, 2);
		Engine.Run(10);
		Assert.Empty(Engine.Drawn);
		Assert.Equal(textures, Resources.FindObjectsOfTypeAll<Texture2D>().Length);
		World.Play(g => new GameEvent[] { alone = g.AddComponent<FadeIn>() });
		Engine.Run(1);
		Assert.Equal(0.96f, World.Drawn("").alpha, 2);
	}

	/// <summary>
	/// DisablePicture removes only the picture with its own id: id 2 leaves picture 1 drawn in its
	/// area, and id 1 removes it.
	/// </summary>
	[Fact]
	public void PictureShowsUntilDisabledByItsId() {
		ShowPicture show = null; DisablePicture other = null, hide = null;
		World.Load(() => {
			var g = new GameObject("pictures");
			show = g.AddComponent<ShowPicture>().Set(s => { s.id = 1; s.picture = new Texture2D(20, 10) { name = "map" }; s.area = new Rect(5, 5, 20, 10); });
			other = g.AddComponent<DisablePicture>().Set(d => d.id = 2);
			hide = g.AddComponent<DisablePicture>().Set(d => d.id = 1);
		});
		show.Execute();
		other.Execute();
		Engine.Run(1);
		Assert.Equal(new Rect(5, 5, 20, 10), World.Drawn("map").rect);
		hide.Execute();
		Engine.Run(1);
		Assert.Null(World.Drawn("map"));
	}

	/// <summary>
	/// The sequence plays a sound, starts looping music at volume 0.5, waits 0.1 s, then fades the
	/// music over 0.2 s. With asynchronous off, the sequence must be complete once the volume reads
	/// 0.
	/// </summary>
	[Fact]
	public void SoundEffectMusicAndMusicFade() {
		GameEventSequence seq = null;
		var log = World.Output(() => {
			seq = World.Play(g => new GameEvent[] {
				g.AddComponent<PlaySound>().Set(p => p.se = new AudioClip { name = "ping" }),
				g.AddComponent<SetBGM>().Set(b => { b.bgm = new AudioClip { name = "music" }; b.volume = 0.5f; }),
				g.AddComponent<Wait>().Set(w => w.second = 0.1f),
				g.AddComponent<BgmFade>().Set(f => { f.filename = "music"; f.second = 0.2f; f.asynchronous = false; }) });
			Engine.Run(3);
		});
		Assert.Contains("sound: ping", log);
		Assert.Contains("sound: play music (loop)", log);
		Assert.Contains("sound music volume 0.50", Engine.Report());
		Engine.Run(10);
		Assert.Contains("sound music volume 0.0", Engine.Report());
		Assert.True(seq.getComplete());
	}

	/// <summary>
	/// Engine.Scene registers a scene named Saved so it can be loaded by name. AutoSave writes the
	/// flags to savedata.sav. After coins is zeroed, LoadSaveData brings back 7 and loads the scene
	/// named by the scene flag.
	/// </summary>
	[Fact]
	public void SaveThenLoadBringsBackFlagsAndTheSavedScene() {
		Engine.Scene("Saved", () => { });
		World.Play(g => new GameEvent[] { g.AddComponent<AutoSave>() });
		var vars = GlobalVars.createInstance();
		vars.SetData("scene", "Saved");
		vars.SetData("coins", "7");
		Engine.Run(1);
		Assert.Contains("name=\"coins\" value=\"7\"", File.ReadAllText("savedata.sav"));
		vars.SetData("coins", "0");
		World.Play(g => new GameEvent[] { g.AddComponent<LoadSaveData>() });
		Engine.Run(1);
		Assert.Equal("7", World.Flag("coins"));
		Assert.Equal("Saved", Application.loadedLevelName);
	}

	[Fact]
	public void ApplicationExitEndsTheRun() {
		World.Play(g => new GameEvent[] { g.AddComponent<ApplicationExit>() });
		Engine.Run(1);
		Assert.True(Engine.Quitted);
	}

	/// <summary>
	/// One frame of Vertical -1 moves the cursor from retry to quit. Pressing z picks quit,
	/// completes the menu and hides it. Run again, the menu takes a click on retry and picks that
	/// item.
	/// </summary>
	[Fact]
	public void GameOverMenuPicksByKeysOrClickAndHides() {
		GameOver over = null;
		World.Play(g => new GameEvent[] {
			over = g.AddComponent<GameOver>().Set(o => o.items = new[] {
				new SelectionMenuItem { name = "retry", sequence = World.Sequence(g.Flag("over", "retry")) },
				new SelectionMenuItem { name = "quit", sequence = World.Sequence(g.Flag("over", "quit")) } }) });
		Engine.Run(1);
		Engine.Hold("Vertical", -1);
		Engine.Run(1);
		Engine.Hold("Vertical", 0);
		World.Key("z");
		Assert.Equal("quit", World.Flag("over"));
		Assert.True(over.getComplete());
		Assert.Null(World.Drawn("retry"));
		over.Execute();
		Engine.Run(1);
		World.ClickOn("retry");
		Assert.Equal("retry", World.Flag("over"));
	}

	[Fact]
	public void MenuScreenPlaysItsMusicAndRunsTheClickedItem() {
		World.Load(() => {
			World.Camera();
			var g = new GameObject("menu");
			g.AddComponent<GameOverMenu>().Set(m => {
				m.backGroundMusic = new AudioClip { name = "theme" };
				m.backGroundImage = new Texture2D(800, 600) { name = "background" };
				m.items = new[] { "Continue", "Quit" }.Select(n => new MainMenuItem { name = n, onClick = World.Sequence(g.Flag("clicked", n)) }).ToArray();
			});
		});
		Engine.Run(1);
		Assert.Contains("sound theme volume 1.00", Engine.Report());
		Assert.NotNull(World.Drawn("background"));
		World.ClickOn("Quit");
		Assert.Equal("Quit", World.Flag("clicked"));
	}

	/// <summary>
	/// Insert puts an event at an index and returns it; given a class name, it also creates the
	/// event. From [a, b], the Wait at 1 gives [a, wait, b], and the ShowMessage at 0 gives
	/// [message, a, wait, b]. Remove(2) takes the Wait out of the list and off the object.
	/// </summary>
	[Fact]
	public void InsertAndRemoveEditTheSequence() {
		GameEventSequence seq = null; SetFlag a = null, b = null;
		World.Load(() => {
			var g = new GameObject("events");
			seq = World.Sequence(a = g.Flag("a", "1"), b = g.Flag("b", "1"));
		});
		var wait = seq.gameObject.AddComponent<Wait>();
		Assert.Same(wait, seq.Insert(wait, 1));
		var message = (ShowMessage)seq.Insert("ShowMessage", 0);
		Assert.Equal(new GameEvent[] { message, a, wait, b }, seq.getSequence());
		Assert.Equal("メッセージを表示", message.getEditorMessage());
		seq.Remove(2);
		Assert.Equal(new GameEvent[] { message, a, b }, seq.getSequence());
		Assert.Null(seq.GetComponent<Wait>());
	}
}
