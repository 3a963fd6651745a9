using UnityEngine;

[AddComponentMenu("ゲームシステム/スキルシステム/トリガ/ボタン")]
public class SkillTriggerButton : MonoBehaviour {

	public int chargeTime = 300;	// 満タンまでのフレーム数

	private int charging;
	private SkillAbility ability;

	void Start () {
		ability = this.gameObject.GetComponent<SkillAbility>();
	}

	/// <summary>
	/// Charges one per frame; when full, the skill key ("c") fires the skill and the charge starts
	/// again from 0.
	/// </summary>
	void FixedUpdate () {
		if(charging < chargeTime){
			charging++;
		}else if(Input.GetAxis("c") > 0){
			ability.Execute();
			charging = 0;
		}
	}

	public int getCharging(){
		return charging;
	}
}
