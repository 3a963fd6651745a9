/*
 * Runs its sequence whenever a Player-tagged collider enters the trigger; each entry calls Execute
 * again, even while an earlier run continues.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("イベント/イベントトリガ/主人公がイベントに触れたとき")]
public class OnHitTrigger : MonoBehaviour {

	public GameEventSequence sequence;
	public bool freeze = false;
	
	public void OnTriggerEnter(Collider collider){
		if(collider.tag=="Player"){
			StartCoroutine(EventLoop());
		}
	}
	
	IEnumerator EventLoop(){
		this.sequence.Execute();
		while(!this.sequence.getComplete())
			yield return 0;
	}
}
