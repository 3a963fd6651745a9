/*
 * Serializable menu entry: label, sequence run when picked, and a texture.
 */
using UnityEngine;

//MENUの一つのアイテム
[System.Serializable]
public class MainMenuItem {
	public string name;
	public GameEventSequence onClick;
	public Texture2D texture;
}
