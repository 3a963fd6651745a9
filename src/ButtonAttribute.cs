using System;
using UnityEngine;

/// <summary>
/// Draws a clickable button in the custom editor.
/// Mark public or private fields with the ButtonAttribute and pass the function name to it.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class ButtonAttribute : PropertyAttribute {
    /// <summary>
    /// Marks a field to have a button in the editor.
    /// </summary>
    /// <param name="function">Function name to call.</param>
    /// <param name="name">Visible name of the button in the editor.</param>
    /// <param name="parameters">When the function is called these will be the first arguments to be passed</param>
    public ButtonAttribute( string function, string name, params object[] parameters ) {
        // Stores only the method name and its arguments; the editor drawer looks them up and calls
        // them.
        this.Function = function;
        this.Name = name;
        this.Parameters = parameters;
    }

    public string Function { get; private set; }
    public string Name { get; private set; }
    public object[] Parameters { get; private set; }
}
