/*
 * Runs its GameEvent array in order from a coroutine: each event is executed and polled once per
 * frame until complete before the next starts, then the sequence marks itself complete. With
 * freeze set, player control is off for the whole run. Insert and Remove rebuild the array one
 * element longer or shorter.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("イベント/イベント配列")]
public class GameEventSequence : MonoBehaviour {

	public GameEvent[] sequence;
	public bool freeze=false;

	private bool isComplete;


	// 初期化
	void Start () {
		
	}
	
	public void Execute()
	{
		// Cleared before the coroutine starts, so a caller polling right after Execute waits; an
		// empty array completes within this call.
		this.isComplete=false;
		StartCoroutine(MainLoop());
	}

	//コルーチン
	IEnumerator MainLoop()
	{
		if(this.freeze){
			CarRacingUtility.SwitchControllable(false);
		}

		for (int i = 0; i < this.sequence.Length; ++i) {
			this.sequence [i].Execute ();
			while (!this.sequence [i].getComplete ())
				yield return 0;
		}
		this.isComplete = true;
		if(this.freeze){
			CarRacingUtility.SwitchControllable(true);
		}
	}

	public bool getComplete ()
	{
		return this.isComplete;
	}

	public GameEvent[] getSequence(){
		return this.sequence;
	}

	public GameEvent Insert(GameEvent evt,int index){
		GameEvent[] _value = new GameEvent[this.sequence.Length + 1];
		int i = 0;
		for (; i < index; i++) {
			_value [i] = this.sequence [i];
		}

		// Example: [a,b,c] with index 1 gives [a,evt,b,c]; index may run from 0 to Length.
		_value [index] = evt;

		for (; i <this.sequence.Length; i++) {
			_value [i + 1] = this.sequence [i];		
		}
		this.sequence = _value;
		return evt;
	}

	public GameEvent Insert(string evt,int index){
		GameEvent _evt = (GameEvent)this.gameObject.AddComponent(evt);
		return Insert (_evt, index);
	}



	public void Remove(int index){
		GameEvent[] _value = new GameEvent[this.sequence.Length - 1];
		GameEvent evt = this.sequence [index];
		int i = 0;
		for (; i < index; i++) {
			_value[i] = this.sequence[i];
		}
		// Skips the removed slot; e.g. [a,b,c] with index 1 gives [a,c].
		++i;
		for (; i < this.sequence.Length; i++) {
			_value [i - 1] = this.sequence [i];
		}

		this.sequence = _value;
		GameObject.DestroyImmediate (evt);
	}
}
