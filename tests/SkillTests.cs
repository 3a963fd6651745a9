/*
 * Tests skill components in scenes built inside World.Load, advanced with Engine.Run and checked
 * through component getters or captured console output. A dash fires only once its charge is full.
 * Bombs come from an NPC's radius trigger and from a timed thrower, and the NPC's bombs wear down
 * the player's hp until BailOut is executed.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SkillTests {
	[Fact]
	public void DashFiresWhenChargedAndTheSkillKeyIsPressed() {
		ManualCarController player = null; SkillTriggerButton button = null;
		World.Load(() => {
			player = World.Car<ManualCarController>("Player");
			player.gameObject.AddComponent<SkillAbilityDash>();
			button = player.gameObject.AddComponent<SkillTriggerButton>();
			button.chargeTime = 5;
		});
		// Three runs leave the charge at 3 of chargeTime 5, so this key press is expected to leave
		// forward velocity below 1.
		Engine.Run(3);
		Assert.Equal(3, button.getCharging());
		World.Key("c");
		Assert.True(player.getVelocity().z < 1);
		// Two more runs fill the charge. The press then dashes the car past z-velocity 200, and
		// the charge is expected to read 1 afterwards.
		Engine.Run(2);
		World.Key("c");
		Assert.True(player.getVelocity().z > 200);
		Assert.Equal(1, button.getCharging());
	}

	[Fact]
	public void BombsHomeInAndHurtUntilBailOutStopsTheNpc() {
		CarStatus status = null; ManualCarController player = null; BailOut bailOut = null;
		World.Load(() => {
			player = World.Car<ManualCarController>("Player");
			status = player.gameObject.AddComponent<CarStatus>();
			var npc = World.Car<XMLController>("NPC", 15);
			npc.gameObject.AddComponent<SkillAbilityBomb>().seShot = new AudioClip { name = "npcShot" };
			npc.gameObject.AddComponent<SkillTriggerRadius>().radius = 20;
			var thrower = World.Add<SkillAbilityBomb>("thrower");
			thrower.transform.position = new Vector3(0, 0, -15);
			thrower.seShot = new AudioClip { name = "timed" };
			thrower.damage = 0;
			thrower.gameObject.AddComponent<SkillTriggerTiming>().defaultCharge = 10;
			bailOut = World.Add<BailOut>("bailOut");
			bailOut.numRetry = 2;
		});
		// With defaultCharge 10, thirty runs give three timed sounds, while the NPC fires once.
		// The thrower's damage is 0, so any hp lost comes from the NPC's bomb.
		var log = World.Output(() => Engine.Run(30));
		Assert.Single(Regex.Matches(log, "npcShot"));
		Assert.Equal(3, Regex.Matches(log, "sound: timed").Count);
		Assert.Contains("explosion: Bomb", log);
		Assert.Equal(70, status.getHp());

		// numRetry 1 leaves rotateSpeed at 1.0, and numRetry 2 raises it to 1.3 with fiber 50.
		// After that the NPC must stay silent for 250 runs while the timed thrower keeps firing.
		GlobalVars.createInstance().SetData("numRetry", "1");
		bailOut.Execute();
		Assert.Equal(1.0f, player.rotateSpeed);
		GlobalVars.createInstance().SetData("numRetry", "2");
		bailOut.Execute();
		Assert.Equal(1.3f, player.rotateSpeed);
		Assert.Equal(50, player.fiber);
		log = World.Output(() => Engine.Run(250));
		Assert.DoesNotContain("npcShot", log);
		Assert.Contains("sound: timed", log);
	}
}
