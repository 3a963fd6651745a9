using UnityEngine;

/// <summary>
/// Base of the skill triggers that count chargeTime down, a frame at a time, to the next shot; after
/// each shot it goes back to the default.
/// </summary>
public abstract class SkillTriggerCountdown : MonoBehaviour {

	public int chargeTime;	// 次の発動までのフレーム数

	private SkillAbility ability;

	void Start () {
		ability = this.gameObject.GetComponent<SkillAbility>();
	}

	void FixedUpdate () {
		if(chargeTime > 0){
			chargeTime--;
		}else if(isReady()){
			ability.Execute();
			chargeTime = getDefaultCharge();
		}
	}

	protected abstract int getDefaultCharge();

	protected virtual bool isReady(){
		return true;
	}
}
