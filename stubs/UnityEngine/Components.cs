// Stand-in for the Unity engine: the built-in components the game's scripts use. They keep their
// values; sound prints a line, and the character controller moves on a plain ground and boxes.
using System;

namespace UnityEngine {

	public class AudioClip : Object { }
	public class Material : Object { }
	public class Flare : Object { }
	public class TextAsset : Object {
		public string text;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() {
			isPlaying = true;
			Console.WriteLine($"sound: play {clip?.name}" + (loop ? " (loop)" : ""));
		}
		public void Stop() {
			if (isPlaying) Console.WriteLine($"sound: stop {clip?.name}");
			isPlaying = false;
		}
		public void PlayOneShot(AudioClip one) => Console.WriteLine($"sound: {one?.name}");
	}

	public class Camera : Component {
		/// <summary>The camera on the object tagged MainCamera.</summary>
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class ParticleSystem : Component {
		public ParticleSystemSimulationSpace simulationSpace;
		public float emissionRate, startSize, startSpeed;
	}

	public class Light : Component {
		public float intensity, range;
		public LightType type;
		public Flare flare;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	/// <summary>An axis-aligned box of size around its object's position.</summary>
	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class CharacterController : Collider {
		public CollisionFlags collisionFlags;

		/// <summary>Never below the ground at y = 0; a move into a solid box does not happen and adds Sides to the flags.</summary>
		public CollisionFlags Move(Vector3 motion) {
			var to = transform.position + motion;
			collisionFlags = CollisionFlags.None;
			if (to.y <= 0) {
				to.y = 0;
				collisionFlags = CollisionFlags.Below;
			}
			if (Engine.blocked(this, to) && !Engine.blocked(this, transform.position))
				return collisionFlags |= CollisionFlags.Sides;
			transform.position = to;
			return collisionFlags;
		}
	}
}
