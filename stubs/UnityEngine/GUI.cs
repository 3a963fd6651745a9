// Stand-in for the Unity engine: immediate-mode GUI. Each call is kept in Engine.Drawn with its
// rectangle on the screen (groups offset and clip what they hold); a button is pressed when the
// host's click of this frame falls inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class GUI {
		static GUISkin _skin;
		static readonly GUISkin defaultSkin = new GUISkin();
		static readonly Stack<(Vector2, Rect)> groups = new Stack<(Vector2, Rect)>();

		/// <summary>null gives the default skin.</summary>
		public static GUISkin skin { get => _skin ?? defaultSkin; set => _skin = value; }
		public static int depth { get; set; }
		public static Color color { get; set; } = Color.white;

		static Rect place(Rect r) {
			if (groups.Count == 0) return r;
			var (o, clip) = groups.Peek();
			return clipped(new Rect(o.x + r.x, o.y + r.y, r.width, r.height), clip);
		}

		static Rect clipped(Rect r, Rect clip) {
			float x = Math.Max(r.x, clip.x), y = Math.Max(r.y, clip.y);
			return new Rect(x, y, Math.Max(0, Math.Min(r.x + r.width, clip.x + clip.width) - x), Math.Max(0, Math.Min(r.y + r.height, clip.y + clip.height) - y));
		}

		static Rect draw(string kind, Rect r, string text) {
			var shown = place(r);
			Engine.Drawn.Add(new Drawn(kind, shown, text, color.a));
			return shown;
		}

		public static void Box(Rect r, string text) => draw("Box", r, text);
		public static void Box(Rect r, string text, GUIStyle style) => draw("Box", r, text);
		public static void Box(Rect r, Texture image) => draw("Box", r, image?.name);
		public static void Label(Rect r, string text) => draw("Label", r, text);
		public static void Label(Rect r, string text, GUIStyle style) => draw("Label", r, text);
		public static void Label(Rect r, Texture image) => draw("Label", r, image?.name);
		public static void DrawTexture(Rect r, Texture image) => draw("DrawTexture", r, image?.name);
		/// <summary>
		/// The given value returns unchanged, unlike Unity, where dragging changes it.
		/// </summary>
		public static float HorizontalSlider(Rect r, float value, float min, float max) {
			draw("Slider", r, value.ToString("0.00"));
			return value;
		}
		public static bool Button(Rect r, string text, GUIStyle style) => Button(r, text);
		public static bool Button(Rect r, string text) {
			var s = draw("Button", r, text);
			return Engine.click is Vector2 c && c.x >= s.x && c.x < s.x + s.width && c.y >= s.y && c.y < s.y + s.height;
		}

		public static void BeginGroup(Rect r, Texture image) {
			draw("Group", r, image?.name);
			BeginGroup(r);
		}
		public static void BeginGroup(Rect r) {
			var o = groups.Count == 0 ? new Vector2(0, 0) : groups.Peek().Item1;
			groups.Push((new Vector2(o.x + r.x, o.y + r.y), place(r)));
		}
		public static void EndGroup() => groups.Pop();
	}

	/// <summary>The host calls OnGUI once a frame, as Unity's repaint.</summary>
	public class Event {
		public static Event current { get; } = new Event();
		/// <summary>
		/// Always Repaint, unlike Unity, which also sends layout and input events.
		/// </summary>
		public EventType type => EventType.Repaint;
	}

	public class GUISkin {
		public GUIStyle box = new GUIStyle();
	}

	public class GUIStyle {
		public int fontSize;
		public bool wordWrap;
		public TextAnchor alignment;
		public RectOffset padding;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState {
		public Color textColor;
		public Texture2D background;
	}

	public class Texture : Object {
		public Texture() => Resources.textures.Add(this);
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Pixels are dropped here, unlike Unity, which stores them.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}
}
