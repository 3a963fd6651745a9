/*
 * Fires once: the first collider to enter runs playerGoal if tagged Player, else npcGoal; later
 * entries are ignored.
 */
using UnityEngine;

[AddComponentMenu("ゲームシステム/ゴールポイント")]
public class GoalPoint : MonoBehaviour {

	public GameEventSequence playerGoal;
	public GameEventSequence npcGoal;

	private bool done;


	void OnTriggerEnter (Collider collider) {
		if(!done){
		done =true;
			GameEventSequence seq;
			if(collider.tag=="Player"){
				seq = playerGoal;
			}else{
				seq = npcGoal;
			}
			seq.Execute();
		}
	}
}
