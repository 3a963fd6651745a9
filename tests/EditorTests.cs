/*
 * Checks the Button drawer through Engine.DrawInspector, whose 20-pixel rows take a click given
 * beforehand. A click at y 10 hits Fire, calling Fire with 3; y 50 hits the plain fired field; y
 * 30 hits Reload, for which Cannon has no function.
 */
using UnityEngine;
using Xunit;

public class Cannon : MonoBehaviour {
	[Button("Fire", "Fire", 3)]
	public bool fireButton;
	[Button("Reload", "Reload")]
	public bool reloadButton;
	public int fired;

	void Fire(int shots) {
		fired += shots;
	}
}

public class EditorTests {
	[Fact]
	public void ButtonFieldCallsItsFunctionWhenClicked() {
		Cannon cannon = null;
		World.Load(() => cannon = World.Add<Cannon>("cannon"));
		Engine.Click(100, 10);
		Engine.DrawInspector(cannon);
		Assert.Equal(3, cannon.fired);
		Assert.Equal("Fire", Engine.Drawn[0].text);
		Engine.Click(100, 50);
		Engine.DrawInspector(cannon);
		Assert.Equal(3, cannon.fired);
		Engine.Click(100, 30);
		Assert.Contains("Error: Cannon has no function Reload", World.Output(() => Engine.DrawInspector(cannon)));
	}
}
