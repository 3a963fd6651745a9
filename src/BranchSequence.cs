/*
 * Game event that runs another GameEventSequence. Execute starts MainLoop, which polls the child
 * every frame and marks this event complete when the child finishes. With asynchronous set, the
 * event reports complete immediately while the child keeps running.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu("イベント/イベント/イベント配列の実行")]
public class BranchSequence : GameEvent {

	public GameEventSequence sequence;

	private bool isComplete = false;
	public bool asynchronous = true;	//trueで同時に実行する

	public BranchSequence(){}

	public override void Execute(){
		isComplete = false;
		StartCoroutine (MainLoop());
	}

	public override bool getComplete(){
		return isComplete;
	}

	IEnumerator MainLoop(){
		isComplete = false;
		if(asynchronous){
			// 同時に完結
			isComplete = true;
		}
		sequence.Execute ();
		while(!sequence.getComplete()){
			yield return 0;
		}
		isComplete = true;
	}
}
