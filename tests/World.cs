using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's scene, input and GlobalVars are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds a test's scene with the stand-in's host calls, as a scene of the game joins its classes.</summary>
static class World {
	public static void Load(Action build) {
		Engine.Scene("Test", build);
		Application.LoadLevel("Test");
	}

	public static T Add<T>(string name, string tag = "Untagged") where T : Component {
		return new GameObject(name) { tag = tag }.AddComponent<T>();
	}

	public static GameEventSequence Sequence(params GameEvent[] events) {
		var s = Add<GameEventSequence>("sequence");
		s.sequence = events;
		return s;
	}

	public static T Car<T>(string tag, float z = 0) where T : CarController {
		var g = new GameObject(tag) { tag = tag };
		g.transform.position = new Vector3(0, 0, z);
		g.AddComponent<Renderer>();
		g.AddComponent<Detonator>();
		var car = g.AddComponent<T>();
		car.controller = g.AddComponent<CharacterController>();
		return car;
	}

	public static BoxCollider Box(float z, bool trigger = true) {
		var b = Add<BoxCollider>("box");
		b.transform.position = new Vector3(0, 0, z);
		b.size = new Vector3(10, 4, 1);
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>A scene whose sequence of these events starts when it loads, as OnAwakeTrigger starts it.</summary>
	public static GameEventSequence Play(Func<GameObject, GameEvent[]> events) {
		GameEventSequence seq = null;
		Load(() => {
			Camera();
			var g = new GameObject("events");
			seq = g.AddComponent<GameEventSequence>();
			seq.sequence = events(g);
			g.AddComponent<OnAwakeTrigger>().sequence = seq;
		});
		return seq;
	}

	public static GameObject Camera() {
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		return cam;
	}

	public static T Set<T>(this T evt, Action<T> set) {
		set(evt);
		return evt;
	}

	public static SetFlag Flag(this GameObject g, string name, string value) =>
		g.AddComponent<SetFlag>().Set(f => { f.flag_name = name; f.flag_value = value; });

	public static void Key(string axis, int frames = 1) {
		Engine.Hold(axis, 1);
		Engine.Run(frames);
		Engine.Hold(axis, 0);
		Engine.Run(1);
	}

	/// <summary>Clicks what the last frame drew with this text, then runs the frame that takes the click.</summary>
	public static void ClickOn(string text) {
		var r = Drawn(text).rect;
		Engine.Click(r.x + 1, r.y + 1);
		Engine.Run(1);
	}

	public static string Flag(string name) => GlobalVars.createInstance().GetData(name);

	public static Drawn Drawn(string text) => Engine.Drawn.Find(d => d.text == text);

	public static string Output(Action run) {
		var was = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		try { run(); } finally { Console.SetOut(was); }
		return sw.ToString();
	}
}
