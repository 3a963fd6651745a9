/*
 * Reads a flag from the shared GlobalVars store and runs the yes sequence when it parses to a
 * nonzero integer, otherwise no; a coroutine then waits for that sequence.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("イベント/イベント/フラグ分岐")]
public class FlagBranchSequence : GameEvent {

	public GameEventSequence yes;
	public GameEventSequence no;
	public string flagName;

	public bool asyncronous;

	private bool isComplete;

	private GameEventSequence _sequence;
	public override bool getComplete ()
	{
		return this.isComplete;
	}
	
	public override void Execute ()
	{
		GlobalVars g = GlobalVars.createInstance();
		string val = g.GetData(this.flagName);
		// A missing flag picks no; a non-integer value makes int.Parse throw before any sequence
		// starts.
		if(val!=null){
			if(int.Parse(val)!=0)
				this._sequence = this.yes;
			else
				this._sequence = this.no;
		}else{
			this._sequence = this.no;
			}
		StartCoroutine(this.mainLoop());
	}
	
	
	IEnumerator mainLoop(){
		this.isComplete = false;
		// In asynchronous mode completion is reported at once, so the caller moves on while the
		// branch still runs.
		if(this.asyncronous)
			this.isComplete = true;
		
		this._sequence.Execute();
		while(!this._sequence.getComplete())
			yield return 0;
		
		this.isComplete = true;
	}
}
