/*
 * Runs its sequence once when the component starts; the coroutine only waits for that sequence to
 * complete.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("イベント/イベントトリガ/自動的に実行")]
public class OnAwakeTrigger : MonoBehaviour {
	
	public GameEventSequence sequence;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(EventLoop());
	}
	
	IEnumerator EventLoop(){
		this.sequence.Execute();
		while(!this.sequence.getComplete())
			yield return 0;
	}
}
