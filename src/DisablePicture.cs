/*
 * Game event that sends disable with its id to the scripts on its own object, then reports
 * complete immediately.
 */
using UnityEngine;

[AddComponentMenu("イベント/イベント/画像の非表示")]
public class DisablePicture : GameEvent {

	public int id;

	private bool isComplete;

	public DisablePicture(){}

	void Start () {
		this.isComplete = false;
	}

	public override void Execute(){
		this.SendMessage ("disable", this.id);
		this.isComplete = true;
	}

	public override bool getComplete(){
		return isComplete;
	}
}
