/*
 * Game event that saves the shared GlobalVars store when executed and reports complete at once, so
 * a sequence never waits on it.
 */
using UnityEngine;

[AddComponentMenu("イベント/イベント/勝手にセーブ")]
public class AutoSave : GameEvent {

	public AutoSave(){}

	// Use this for initialization
	void Start () {
	
	}

//---------------------------------------------------
// Game Event ※必要最低限
//---------------------------------------------------
	public override bool getComplete(){
		return true;
	}

	public override void Execute(){
		GlobalVars var = GlobalVars.createInstance ();
		var.Save ();
	}

}
