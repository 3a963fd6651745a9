using UnityEngine;

[AddComponentMenu("ゲームシステム/スキルシステム/トリガ/時間")]
public class SkillTriggerTiming : SkillTriggerCountdown {

	public int defaultCharge = 300;

	/// <summary>
	/// The charge handed to the countdown base; 300 unless set in the inspector.
	/// </summary>
	protected override int getDefaultCharge(){
		return defaultCharge;
	}
}
