/*
 * Menu event that shows a message with a list of options, chosen by mouse or by the Vertical axis
 * and z, and runs the chosen option's GameEventSequence. Execute builds the styles and starts
 * MainLoop. MainLoop waits while the menu is shown, then waits for the chosen sequence before
 * completing. onSelect runs each time the highlight moves, and onDetect runs when an option is
 * chosen.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Label plus the sequence it runs; serializable so option lists can be set in the inspector.
/// </summary>
[System.Serializable]
public class SelectionMenuItem{
	public string name;
	public GameEventSequence sequence;
}

[AddComponentMenu("イベント/イベント/選択肢")]
public class Choice : GameEvent {

	public string message = "メッセージ";
	public SelectionMenuItem[] items;

	public GameEventSequence onSelect;
	public GameEventSequence onDetect;

	private bool isComplete = false;
	private bool appear = false;
	private bool selected = false;
	private GameEventSequence selectedSequence;

	private int selectedId;
	private GUIStyle styleSelected;
	private GUIStyle styleNormal;
	private GUIStyle styleBox;

	public Choice(){}

	public override bool getComplete(){
		return isComplete;
	}

	public override void Execute(){
		// The textures of an earlier Execute are destroyed before new ones are made.
		if(styleSelected!=null){Destroy(styleSelected.normal.background);Destroy(styleNormal.normal.background);}

		// selected UI
		Texture2D texDefault = new Texture2D(1, 1);
		// 1×1 textures stretched as backgrounds: translucent black for normal items and the
		// message box, and translucent white for the highlighted item.
		texDefault.SetPixel(0,0,new Color(0.0f, 0.0f, 0.0f, 0.7f));
		texDefault.Apply();
		
		Texture2D texSelected = new Texture2D(1, 1);
		texSelected.SetPixel(0,0,new Color(1.0f, 1.0f, 1.0f, 0.7f));
		texSelected.Apply();
		
		styleSelected = new GUIStyle();
		styleSelected.normal.background = texSelected;
		styleSelected.normal.textColor = Color.black;
		styleSelected.fontSize = 20;

		styleNormal = new GUIStyle();
		styleNormal.normal.background = texDefault;
		styleNormal.normal.textColor = Color.white;
		styleNormal.fontSize = 20;

		styleBox = new GUIStyle();
		GUIStyleState box = new GUIStyleState();
		styleBox.fontSize = 20;
		styleBox.wordWrap = true;
		styleBox.alignment = TextAnchor.UpperLeft;
		styleBox.padding = new RectOffset(15, 15, 15, 15);

		//テクスチャを設定
		box.textColor = Color.white;
		box.background = texDefault;
		styleBox.normal = box;

		StartCoroutine (MainLoop());
	}

	IEnumerator MainLoop(){
		isComplete = false;

		appear = true;
		while(appear){
			yield return 0;
		}

		// executeChild sets selectedSequence before it clears appear, so by the time this loop
		// runs a sequence is always set.
		while(!selectedSequence.getComplete()){
			yield return 0;
		}

		isComplete = true;
	}

	//--[OnGUI]-------------------------------
	//
	//@param
	//@return
	//
	// 説明 ：　選択肢の表示
	//
	//----------------------------------------------
	void OnGUI () {
		if (appear) {
			selected = false;
			int bottom = Screen.height - 30;
			int height = 30;

			int count = items.Length;

			int areax = (int)(Screen.width * 0.2f);
			int areay = (int)(Screen.height * 0.8f);
			int areawidth = (int)(Screen.width * 0.6f);
			int areaheight = (int)(Screen.height * 0.15f);
			
			// A very low depth draws the menu above other GUI scripts.
			GUI.depth = -9999;
			// The box grows upward from 30 px above the screen bottom. With 3 items of 30 px, it
			// is 150 px tall, and its top is 60 px above the first button, leaving room for the
			// message.
			GUI.Box(new Rect(areax, bottom - height*count - 60, areawidth, height*count + 60), message, this.styleBox);

			for (int i = 0; i < items.Length; i++) {

				if (i == selectedId) {

					// Clicking runs an option directly, whether or not it is highlighted.
					if (GUI.Button (new Rect (areax + 10, bottom - height*count + i*height, areawidth-20, height), items[i].name, styleSelected) && !selected) {
						executeChild(items [i].sequence);
					}

				} else {

					if (GUI.Button (new Rect (areax + 10, bottom - height*count + i*height, areawidth-20, height), items[i].name, styleNormal) && !selected) {
						executeChild(items [i].sequence);
					}

				}

			}
		}
	}

	void Update () {
		if (appear) {
			if (Input.GetAxis ("Vertical") > 0) {

				// 上行く
				selectedId--;
				if (selectedId < 0) {
					selectedId = items.Length - 1;	
				}
				if(this.onSelect != null){
					this.onSelect.Execute();
				}
				// Clearing the axes makes one press move one row instead of scrolling every frame.
				Input.ResetInputAxes ();

			} else if (Input.GetAxis ("Vertical") < 0) {

				// 下行く
				selectedId++;
				if (selectedId + 1 > items.Length) {
					selectedId = 0;
				}

				if(this.onSelect != null){
					this.onSelect.Execute();
				}
				Input.ResetInputAxes ();

			} else if (Input.GetAxis ("z") > 0) {
				
				Input.ResetInputAxes ();
				// z confirms whichever option is highlighted.
				executeChild (items [selectedId].sequence);
			}
		}
	}

	private void executeChild(GameEventSequence _sequence){
		// onDetect runs first. Clearing appear then stops Update and OnGUI from reacting and
		// releases MainLoop to wait on the chosen sequence.
		if(this.onDetect != null){
			this.onDetect.Execute();
		}
		appear = false;
		selected = false;
		selectedSequence = _sequence;
		selectedSequence.Execute ();	
	}
}
