// Stand-in for the Unity editor: property drawers, and the inspector as one host call,
// Engine.DrawInspector, which draws a component's fields a row each and gives a field that carries
// a PropertyAttribute to the drawer registered for that attribute.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor {

	[AttributeUsage(AttributeTargets.Class)]
	public class CustomPropertyDrawer : Attribute {
		internal readonly Type type;
		public CustomPropertyDrawer(Type type) { this.type = type; }
	}

	public class PropertyDrawer {
		public PropertyAttribute attribute { get; internal set; }
		public virtual void OnGUI(Rect position, SerializedProperty property, GUIContent label) { }
	}

	public class SerializedObject {
		public Object targetObject { get; internal set; }
	}

	public class SerializedProperty {
		public SerializedObject serializedObject { get; internal set; }
	}
}

namespace UnityEngine {

	public class GUIContent {
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public static partial class Engine {
		/// <summary>Draws the inspector of a component, one row of 20 pixels a field; a click given before it reaches the rows.</summary>
		public static void DrawInspector(Object target) {
			click = pendingClick;
			pendingClick = null;
			Drawn.Clear();
			var fields = target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(f => f.IsPublic || f.IsDefined(typeof(PropertyAttribute), true)).ToList();
			for (int i = 0; i < fields.Count; i++) {
				var row = new Rect(0, 20 * i, Screen.width, 20);
				var attribute = fields[i].GetCustomAttributes<PropertyAttribute>(true).FirstOrDefault();
				var drawer = attribute == null ? null : drawerFor(attribute.GetType());
				if (drawer == null) {
					GUI.Label(row, fields[i].Name + ": " + fields[i].GetValue(target));
					continue;
				}
				drawer.attribute = attribute;
				var property = new UnityEditor.SerializedProperty { serializedObject = new UnityEditor.SerializedObject { targetObject = target } };
				drawer.OnGUI(row, property, new GUIContent(fields[i].Name));
			}
			click = null;
		}

		static UnityEditor.PropertyDrawer drawerFor(Type attribute) {
			var drawer = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.FirstOrDefault(t => t.GetCustomAttribute<UnityEditor.CustomPropertyDrawer>()?.type == attribute);
			return drawer == null ? null : (UnityEditor.PropertyDrawer)Activator.CreateInstance(drawer);
		}
	}
}
