/*
 * Game-over overlay event: Execute builds translucent textures and GUI styles, then OnGUI shows a
 * dimmed screen with the message and a menu in the lower right. Up and down on the Vertical axis
 * move a wrapping selection, and a click or the z axis picks an item. Picking hides the overlay,
 * marks the event complete and starts that item's sequence.
 */
using UnityEngine;

[AddComponentMenu("イベント/イベント/ゲームオーバー")]
public class GameOver : GameEvent {

	/// <summary>
	/// Each item supplies a button label (name) and the sequence run when it is chosen.
	/// </summary>
	public SelectionMenuItem[] items;//表示するアイテムの配列
	public string message;

	private bool complete;
	private bool appear=false;

	private GUIStyle styleSelected,styleNormal,styleBox;//選択状態のスタイル、非選択状態のスタイル、ボックスのスタイル
	private int selectedId;//選択されているアイテムのID

	private Texture2D black;//背景描画用テクスチャ

	private GameEventSequence selectedSequence;

	public override bool getComplete ()
	{
		return this.complete;
	}

	// Use this for initialization
	public void Start () {
	
	}

	/// <summary>
	/// The textures and styles are rebuilt on every Execute, so the menu always opens with fresh
	/// styles; the textures of an earlier Execute are destroyed first.
	/// </summary>
	public override void Execute(){
		if(this.styleBox!=null){Destroy(this.black);Destroy(this.styleSelected.normal.background);Destroy(this.styleBox.normal.background);}
		this.black = new Texture2D (1,1);
		// 1x1 textures are stretched by the GUI; alpha 0.8 dims the whole screen behind the menu.
		this.black.SetPixel (0, 0, new Color (0, 0, 0,0.8f));
		this.black.Apply ();

		Texture2D texBox = new Texture2D (1,1);
		texBox.SetPixel (0, 0, new Color (0, 0, 0,0.7f));
		texBox.Apply ();
		Texture2D texSelected = new Texture2D (1,1);
		texSelected.SetPixel (0, 0, new Color (1, 1, 1,0.7f));
		texSelected.Apply ();


		this.styleSelected = new GUIStyle ();
		this.styleSelected.normal.background = texSelected;
		this.styleSelected.normal.textColor = Color.black;
		this.styleSelected.fontSize = 20;
		
		this.styleNormal = new GUIStyle ();
		this.styleNormal.normal.textColor = Color.white;
		this.styleNormal.fontSize = 20;

		GUIStyleState _state = new GUIStyleState ();
		this.styleBox = new GUIStyle ();
		this.styleBox.fontSize = 20;
		this.styleBox.wordWrap = true;
		this.styleBox.alignment = TextAnchor.UpperLeft;
		this.styleBox.padding = new RectOffset (15, 15, 15, 15);
		_state.textColor = Color.white;
		_state.background = texBox;
		
		this.styleBox.normal = _state;


		this.complete = false;
		this.appear = true;


		// Clearing the axes keeps the input that led here from moving or picking in the first
		// Update.
		Input.ResetInputAxes ();
	}

	public void OnGUI(){
		if (!this.complete && this.appear) {
			int width = Screen.width;
			int height = Screen.height;
			//ボタンの大きさと一つあたりのボタン縦幅
			int width_item = 270;
			int height_item = 270;
			int lineheight = 20;
			int marginY = 30;

			//menuのボタンの数
			int len = items.Length;

			
			GUI.depth = -15001;
			GUI.Box (new Rect (0, 0, width, height), this.black);

			GUI.depth = -15000;
			//メニューの描画開始
			GUI.BeginGroup (new Rect (width-(width_item+30), height-(height_item+30), width_item, height_item));
			
			for (int i = 0; i < items.Length; ++i) {
				
				if(i==selectedId){
					
					//押したらゲーム開始
					if (GUI.Button (new Rect (0, (marginY*i), width_item, marginY), items [i].name,this.styleSelected)) {

						executeChild(this.items[i].sequence);

					}
				}else{
					if (GUI.Button (new Rect (0, (marginY*i), width_item, marginY), items [i].name,this.styleNormal)) {
						
						//ゲーム開始

						executeChild(this.items[i].sequence);


 					}					
				}
			}
			GUI.EndGroup ();

			//metaScene文章を表示
			GUI.depth = -9999;
			// The message starts 30% across and 40% down, in white 20-point text.
			GUI.Label (new Rect (width*0.3f, height*0.4f, width*0.6f, height*0.6f), this.message, this.styleNormal);

			GUI.depth=0;
					
		}
	}



	void Update(){
		if (this.appear) {
			// Each nonzero reading moves one step; ResetInputAxes zeroes the axes, so the next
			// step needs the axis to rise again.
			if (Input.GetAxis ("Vertical") > 0) {
				
				//上ボタンが押されていたらidは下がってループ
				selectedId--;
				if (selectedId < 0) {
					// Example: with 3 items, up from id 0 wraps to 2.
					selectedId = items.Length - 1;
				}
				Input.ResetInputAxes ();
			} else if (Input.GetAxis ("Vertical") < 0) {
				//下ボタンが押されていたらidはあがってループ
				selectedId++;
				// Down from the last item, id 2 of 3, wraps to 0.
				if (selectedId + 1 > items.Length) {
					selectedId = 0;
				}
				Input.ResetInputAxes ();
				}else if(Input.GetAxis("z")>0){
					Input.ResetInputAxes();
					executeChild(this.items[this.selectedId].sequence);
					
				}
			}
	}

	/// <summary>
	/// Clearing appear stops OnGUI and Update from handling the menu; complete is set before the
	/// child starts, so the sequence running this event moves on while the chosen one runs.
	/// </summary>
	private void executeChild(GameEventSequence _sequence){
		//押したらゲーム開始
		this.appear=false;
		this.complete=true;
		this.selectedSequence = _sequence;
		this.selectedSequence.Execute();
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
