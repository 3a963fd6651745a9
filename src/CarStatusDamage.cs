/*
 * Game event that applies amount damage to the assigned CarStatus, where a negative amount heals,
 * and completes at once.
 */
using UnityEngine;
[AddComponentMenu("イベント/イベント/車にダメージ")]
public class CarStatusDamage : GameEvent {

	public int amount;
	public CarStatus status;
	public CarStatusDamage(){}
	
	public override bool getComplete(){
		return true;
	}
	
	public override void Execute(){
		status.damage (amount);
	}

	void Start(){

	}
}
