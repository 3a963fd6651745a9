/*
 * Game-over screen: Start restarts the main camera's audio source, adding one if absent, with
 * looping background music. Each GUI pass draws the background over the whole screen and one
 * button per item, centred at the bottom; a pressed button runs that item's onClick sequence.
 */
using UnityEngine;

//ゲームオーバー画面の時にでる画面
[AddComponentMenu("ゲームメイン処理/ゲームオーバー")]
public class GameOverMenu : MonoBehaviour {

	public Texture2D backGroundImage;
	public AudioClip backGroundMusic;
	public MainMenuItem[] items;//表示するアイテムの配列

	// Use this for initialization
	void Start () {
		//BGM演奏開始に要る
		GameObject g = GameObject.FindWithTag("MainCamera");
		AudioSource audio = g.GetComponent<AudioSource>();
		
		if(!audio){
			audio = g.AddComponent<AudioSource>();
		}
		audio.Stop();
		audio.clip = this.backGroundMusic;
		audio.loop=true;
		audio.Play();
	}
	
	void OnGUI(){
			int width = Screen.width;
			int height = Screen.height;
			//ボタンの大きさと一つあたりのボタン縦幅
			int lineheight = 20;
			
			
			// Every button gets the longest name's length times 20; e.g. a 9-character name gives
			// 180 pixels.
			int width_item = getFontLength(lineheight,items);//文章中のバイト数と、フォントのバイト数をかけた値が入る
			
			

			//global
			GUI.BeginGroup (new Rect (0,0,width,height),this.backGroundImage);
				
				//menu
				GUI.BeginGroup (new Rect (width/2-width_item/2, height-(lineheight*items.Length + 30), width_item, lineheight*items.Length + 30));
				
				for (int i = 0; i < items.Length; ++i) {
									//押したらゲーム開始
					if (GUI.Button (new Rect (0, (lineheight*i), width_item, lineheight), items [i].name)) {

						items[i].onClick.Execute();
						
					}
				}
				GUI.EndGroup ();
			GUI.EndGroup ();
	}



	void Update(){
	}


	//メニューに表示されている文章数の中で、一番バイト数の多い文章の明示バイトを返す
	int getFontLength(int pt, MainMenuItem[] _item){
		int maxlength=0;
		for(int i=0;i<_item.Length;++i){
			string s=_item[i].name;
			int len=s.Length;
			if(maxlength<len)
				maxlength=len;
		}
		return maxlength*pt;
	}
}
