/*
 * Event that stores flag_value under flag_name in the shared GlobalVars store, replacing any
 * earlier value, and completes at once.
 */
using UnityEngine;

[AddComponentMenu("イベント/イベント/フラグをセット")]
public class SetFlag : GameEvent {

	public string flag_name=string.Empty;
	public string flag_value=string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	

	public override void Execute (){
		GlobalVars glo = GlobalVars.createInstance();
		glo.SetData(this.flag_name,this.flag_value);
	}

	public override bool getComplete ()
	{
		return true;
	}
}
