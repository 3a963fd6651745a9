using System.IO;
using UnityEngine;
using Xunit;

public class EventTests {
	[Fact]
	public void SceneStartSequenceRunsInOrderAndFreezesTheCars() {
		SetFlag a = null, b = null;
		ManualCarController player = null;
		World.Load(() => {
			player = World.Car<ManualCarController>("Player");
			World.Car<XMLController>("NPC", 50);
			a = World.Add<SetFlag>("a");
			a.flag_name = "first"; a.flag_value = "1";
			var wait = World.Add<Wait>("wait");
			wait.second = 1;
			b = World.Add<SetFlag>("b");
			b.flag_name = "second"; b.flag_value = "1";
			var seq = World.Sequence(a, wait, b);
			seq.freeze = true;
			World.Add<OnAwakeTrigger>("trigger").sequence = seq;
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
		Assert.True(player.getControllable());
		Assert.True(player.transform.position.z > 0);
	}

	[Fact]
	public void FlagsPickTheBranch() {
		SetFlag set = null; SetFlagIncremental add = null; FlagBranchSequence branch = null; BranchSequence child = null;
		World.Load(() => {
			set = World.Add<SetFlag>("set");
			set.flag_name = "door"; set.flag_value = "0";
			add = World.Add<SetFlagIncremental>("add");
			add.name = "door"; add.amount = 1;
			var yes = World.Add<SetFlag>("yes");
			yes.flag_name = "went"; yes.flag_value = "yes";
			var no = World.Add<SetFlag>("no");
			no.flag_name = "went"; no.flag_value = "no";
			branch = World.Add<FlagBranchSequence>("branch");
			branch.flagName = "door";
			branch.yes = World.Sequence(yes);
			branch.no = World.Sequence(no);
			var inner = World.Add<SetFlag>("inner");
			inner.flag_name = "child"; inner.flag_value = "ran";
			child = World.Add<BranchSequence>("child");
			child.sequence = World.Sequence(inner);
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

	[Fact]
	public void SaveThenLoadBringsBackFlagsAndTheSavedScene() {
		AutoSave save = null; LoadSaveData load = null;
		Engine.Scene("Saved", () => { });
		World.Load(() => {
			save = World.Add<AutoSave>("save");
			load = World.Add<LoadSaveData>("load");
		});
		var vars = GlobalVars.createInstance();
		vars.SetData("scene", "Saved");
		vars.SetData("coins", "7");
		save.Execute();
		Assert.Contains("name=\"coins\" value=\"7\"", File.ReadAllText("savedata.sav"));
		vars.SetData("coins", "0");
		vars.SetData("scene", "Test");
		load.Execute();
		Assert.Equal("7", World.Flag("coins"));
		Assert.Equal("Saved", Application.loadedLevelName);
	}
}
