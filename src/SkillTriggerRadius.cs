using UnityEngine;

[AddComponentMenu("ゲームシステム/スキルシステム/トリガ/範囲")]
public class SkillTriggerRadius : SkillTriggerCountdown {

	public int defaultChargeTime = 200;
	public float radius = 50.0f;	// 主人公がこの距離に入れば発動

	protected override int getDefaultCharge(){
		return defaultChargeTime;
	}

	/// <summary>
	/// Ready only while an object tagged Player is nearer than radius; with none, not ready.
	/// </summary>
	protected override bool isReady(){
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		return player != null && Vector3.Distance(this.transform.position, player.transform.position) < radius;
	}
}
