/*
 * Game event that quits the running application when a sequence executes it.
 */
using UnityEngine;
[AddComponentMenu("イベント/イベント/アプリケーション終了")]
public class ApplicationExit : GameEvent {

	public ApplicationExit(){}

	// Use this for initialization
	void Start () {

	}

	public override void Execute(){
		Application.Quit();
	}

}
