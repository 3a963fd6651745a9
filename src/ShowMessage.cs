/*
 * Message box event: Execute splits the message at each <br/> and starts a coroutine that types
 * one section a character at a time, then waits for the Z button or key before the next. OnGUI
 * draws the growing text in a box on the lower part of the screen until the last section is
 * dismissed, which marks the event complete.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("イベント/イベント/文章の表示")]
public class ShowMessage : GameEvent {

	public string message="メッセージを表示";
	public float top = 0.8f;
	public float interval = 0.015f;//フォントの流れる速度

	//文章のボックス表示用に配列に分けておきます。
	private string display;
	private string[] sections;//区切る文字列にマッチした位置で分割
	private int currentsection;
	private bool waitZButton;
	private float margin;
	private Texture2D texture;//ボックスの背景

	// Execute開始時にfalse,complete->true.
	private bool isComplete=true;

	// Use this for initialization
	public void Start () {
		
	}

	public override bool getComplete ()
	{
		return this.isComplete;
	}

	public override void Execute (){
		Input.ResetInputAxes();
		this.isComplete = false;
		//文章を分割・表示開始
		this.sections = this.message.Split(new string[1]{"<br/>"}, System.StringSplitOptions.None);
		this.currentsection = 0;
		this.waitZButton = false;
		
		StartCoroutine(CombineString(this.sections));
	}


	
	void OnGUI(){
		//コルーチンで流れ続ける
		if(!this.isComplete){

			GUI.skin = GlobalVars.skin;

			// This is the skin's own box style object, so the settings below change the shared
			// skin rather than a copy.
			GUIStyle _box = GUI.skin.box;
			GUIStyleState _style=new GUIStyleState();
			_box.fontSize = 20;
			_box.wordWrap = true;
			_box.alignment=TextAnchor.UpperLeft;
			_box.padding = new RectOffset(15,15,15,15);
			_style.textColor = Color.white;
			if(!texture) texture = new Texture2D(1,1);
			texture.SetPixel(0,0,new Color(0,0,0,0.7f));
			texture.Apply();
			_style.background=texture;
			_box.normal = _style;


			//大きさ自分で決められます
			Rect box=new Rect(margin,Screen.height*0.7f,Screen.width -2*margin,Screen.height*0.3f-margin);

			GUI.depth = -9999;

			GUI.BeginGroup(box);
			GUI.Box(new Rect(0,0,box.width,box.height),display);
			if(this.waitZButton){
				if(GUI.Button(new Rect(box.width-45,box.height-35,40,30),"Z") || Input.GetKeyUp("z")){
					next();
				}
			}
			GUI.EndGroup();
		}
	}

	IEnumerator CombineString(string[] _raw){
		this.display=string.Empty;
		// display is never cleared between sections, so each one is appended to the last; e.g.
		// "Hi<br/>there" shows "Hi", then "Hithere".
		for(int section=0;section<_raw.Length;++section){
			for(int i=0;i<_raw[section].Length;++i){
				this.display=this.display + _raw[section][i];
				// At 0.015 s per character a 40-character section takes at least 0.6 s, and never
				// less than one frame per character.
				yield return new WaitForSeconds(this.interval);
			}
			this.waitZButton = true;
			while(this.waitZButton)
				yield return 0;
		}
		
	}
	
	private void next(){
		// On the last section next only sets isComplete; the coroutine keeps waiting, and the box
		// vanishes because OnGUI checks isComplete.
		if(this.currentsection>=this.sections.Length-1){
			//終われば終了
			this.isComplete = true;
		}else if(this.waitZButton){
			this.currentsection++;
			this.waitZButton = false;
		}
	}

	public override string getEditorMessage ()
	{
		return this.message;
	}
}
