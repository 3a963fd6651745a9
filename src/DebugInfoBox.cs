/*
 * Debug overlay that toggles a box showing the static infos string when the v axis is pressed.
 * Because infos is public and static, any script can write to it. After each toggle, a coroutine
 * blocks further toggles for 0.8 seconds so a held key does not flicker the box.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu("プログラミング補助/情報表示")]
public class DebugInfoBox : MonoBehaviour {

	public static string infos;
	private bool enable;
	private bool waiting;

	public DebugInfoBox(){}
	
	//--[Start]-------------------------------
	//
	//@param
	//@return
	//
	// 説明 ： 最初に行う処理
	//
	//----------------------------------------------
	void Start () {
		enable = false;
	}
	
	//--[Update]-------------------------------
	//
	//@param
	//@return
	//
	// 説明 ： 毎フレーム行う処理
	//
	//----------------------------------------------
	void Update () {
		// 情報表示即
		if(Input.GetAxis("v") > 0 && !waiting){
			enable = !enable;
			// キーが連打されるのを防ぐ
			StartCoroutine(this.wait());
		}
		
		
	}

	void OnGUI(){
		
		if(enable){
			// 最前面に表示
			GUI.depth = -999999;
			GUI.Box (new Rect (0,0, 300, 400), infos);
		}
	}

	//--[wait]-------------------------------
	//
	//@param
	//@return
	//
	// 説明 ：　連打防止の待機
	//
	//----------------------------------------------
	IEnumerator wait(){
		waiting = true;
		yield return new WaitForSeconds(0.8f);
		waiting = false;
	}
}
