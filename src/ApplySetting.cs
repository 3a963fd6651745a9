/*
 * Game event that runs CarController.Apply on the object tagged Player, so saved tuning
 * multipliers take effect; it reports complete at once.
 */
using UnityEngine;

[AddComponentMenu("イベント/イベント/セッティングの反映")]
public class ApplySetting : GameEvent{

	public ApplySetting(){}

//---------------------------------------------------
// Game Event ※必要最低限
//---------------------------------------------------
	public override bool getComplete(){
		return true;
	}

	public override void Execute(){
		CarController ctrl = GameObject.FindWithTag ("Player").GetComponent<CarController>();
		ctrl.Apply();
	}


}
