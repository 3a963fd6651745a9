/*
 * Event that loads saved flags into GlobalVars, then loads the scene named by the "scene" flag.
 */
using UnityEngine;

[AddComponentMenu("イベント/イベント/セーブデータのロード")]
public class LoadSaveData : GameEvent {

	public override bool getComplete ()
	{
		return true;
	}

	// Execute this eventer
	public override void Execute ()
	{
		GlobalVars glo = GlobalVars.createInstance ();
		glo.Load ();
		Application.LoadLevel(glo.GetData("scene"));
	
	}

}
