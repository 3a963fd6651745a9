/*
 * Game event that makes play easier once the stored retry count reaches numRetry. It sets the
 * NPC's skill charge times to int.MaxValue and changes the player's turning speed and collision
 * tolerance, then reports complete at once.
 */
using UnityEngine;

public class BailOut : GameEvent {

	public int numRetry = 10;

	public BailOut(){}

//---------------------------------------------------
// Game Event ※必要最低限
//---------------------------------------------------
	public override bool getComplete(){
		return true;
	}

	public override void Execute(){
		// リトライ回数の取得
		try{
		GlobalVars var = GlobalVars.createInstance ();
		// A missing or non-numeric numRetry entry, or a missing tagged object or component, throws
		// here; the empty catch drops the exception, and any changes made before the throw stay in
		// place.
		int numRetryTally = int.Parse(var.GetData("numRetry"));
		if(numRetryTally >= numRetry)// もし、指定回数以上なら
		{
			// ブチ抜きプレイ
			SkillTriggerRadius sptr = GameObject.FindGameObjectWithTag("NPC").GetComponent<SkillTriggerRadius>();
			SkillTriggerTiming stt = GameObject.FindGameObjectWithTag("NPC").GetComponent<SkillTriggerTiming>();
			if(sptr != null){
				sptr.defaultChargeTime = int.MaxValue;
				sptr.chargeTime =  int.MaxValue;
			}
			if(stt != null){
				stt.defaultCharge = int.MaxValue;
				stt.chargeTime =  int.MaxValue;
			}
			ManualCarController mctrl = GameObject.FindGameObjectWithTag("Player").GetComponent<ManualCarController>();
			mctrl.rotateSpeed = 1.3f;
			// fiber is the rebound strength CarController tolerates before dealing damage, so
			// raising it to 50 makes side collisions hurt less.
			mctrl.fiber = 50;
		}
		}catch(System.Exception){

		}
	}

}
