/*
 * Game event that completes a set number of seconds after Execute, using a coroutine; Execute
 * clears the flag, so the event can run again.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("イベント/イベント/ウェイト")]
public class Wait : GameEvent {
	public string name="ウェイト";
	bool isComplete;
	public float second=1;
	public Wait(){
	}
	public override void Execute(){
		isComplete=false;
		StartCoroutine(WaitLoop());	
	}
	public override bool getComplete(){
		return isComplete;
	}
	
	System.Collections.IEnumerator WaitLoop(){
		yield return new WaitForSeconds(second);	
		isComplete=true;
	}
}
