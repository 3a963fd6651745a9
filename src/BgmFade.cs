/*
 * Game event that fades out a background track playing on the main camera. Execute picks the
 * camera AudioSource whose clip name equals filename and starts the fade, and Update lowers its
 * volume each frame until it is muted. When asynchronous is set, the event reports complete at
 * once and the fade continues without holding up the sequence.
 */
using UnityEngine;

[AddComponentMenu("イベント/イベント/BGMのフェードアウト")]
public class BgmFade : GameEvent {

	public string filename;		//	ファイル名

	private bool isComplete;
	private bool executing = false;
	private AudioSource source;

	public float second = 1.0f;
	public bool asynchronous = true;	//trueで同時に実行する

	public BgmFade(){}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(executing){
			// Volume drops by deltaTime/second each frame, so a fade from full volume lasts about
			// second seconds; with second = 2, each 1/60 s frame removes about 0.0083.
			source.volume -= Time.deltaTime / second;
			if(source.volume < 0.0f){
				source.volume = 0.0f;	// 0.0以下でMute
			}
			// Below 0.02 the volume snaps to silence and the fade ends, so the last step does not
			// have to land exactly on zero.
			if(source.volume < 0.02f){
				source.volume = 0.0f;	// 0.0以下でMute
				executing = false;
				isComplete = true;
			}
		}
	}

	public override bool getComplete(){
		return isComplete;
	}

	public override void Execute(){
		if(asynchronous){
			// 同時に完結
			isComplete = true;
		}

		// メインカメラのコンポーネントから、フェードするバックグラウンドミュージックを探す
		AudioSource[] componentList = Camera.main.gameObject.GetComponents<AudioSource>();
		for(int i = 0; i < componentList.Length; i++){
			// If several sources play the same clip, the last matching one is faded.
			if(filename == componentList[i].clip.name){
				source = componentList[i];
			}	
		}
		executing = true;
		// With no matching clip there is nothing to fade, so the event completes at once.
		if(source == null){
			isComplete = true;
			executing = false;
		}
	}
}
