using System.Reflection;
using UnityEngine;
using UnityEditor;

/// <summary>
/// Draws a field marked with ButtonAttribute as a button; a click calls the named function on the
/// inspected object with the attribute's parameters.
/// </summary>
[CustomPropertyDrawer(typeof(ButtonAttribute))]
public class ButtonAttributeDrawer : PropertyDrawer {

	public override void OnGUI(Rect position, SerializedProperty property, GUIContent label){
		ButtonAttribute button = (ButtonAttribute)attribute;
		if(GUI.Button(position, button.Name)){
			Object target = property.serializedObject.targetObject;
			MethodInfo method = target.GetType().GetMethod(button.Function, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null){
				Debug.LogError(target.GetType().Name + " has no function " + button.Function);
				return;
			}
			method.Invoke(target, button.Parameters);
		}
	}
}
