/*
 * On-screen menu for spreading tuning multipliers, one per entry in items, each edited between 0.8
 * and 1.2. Values load from GlobalVars on the first OnGUI, change through sliders or the Vertical
 * and Horizontal axes, and are saved with the OK button or the z axis. Saving derives engine,
 * rotation, brake and friction multipliers for CarController.Apply, marks the menu complete and
 * runs onOk. After that, the menu is hidden and input is ignored.
 */
using UnityEngine;

[AddComponentMenu("ゲームシステム/車体性能のカスタマイズ")]
public class CarCustomizeMenu : MonoBehaviour {
	public string[] items;
	public GameEventSequence onOk;

	private float[] values;
	private bool complete;
	private GlobalVars vars;
	
	private int selectedId;
	private GUIStyle styleSelected;
	private GUIStyle styleNormal;

	private int areawidth = 200;
	private int areaheight = 50;
	private float maxValue = 1.2f;
	private float minValue = 0.8f;

	public CarCustomizeMenu(){}

	// Use this for initialization
	void Start () {
		complete = false;

		vars = GlobalVars.createInstance();	
	}
	
	public void OnGUI () {

		// init once var
		if (values == null) {
			// values is created lazily, on the first OnGUI after vars exists. Until then, and
			// once the menu is complete, Update does nothing.
			values = new float[items.Length];
			for (int i = 0; i < items.Length; i++) {
				if (vars.GetData (items [i]) != null) {
					// Saved values are parsed back from their strings, and entries never saved
					// start at 1.0.
					values [i] = float.Parse (vars.GetData (items [i]));
				} else {
					values [i] = 1.0f;
				}
			}
		}

		if (!complete) {

			int right = Screen.width;
			int bottom = Screen.height;

			GUI.BeginGroup (new Rect (right - areawidth, 0, areawidth, bottom));
			for (int i = 0; i < items.Length; i++) {

				// selected UI
				string marker = string.Empty;
				string marker2 = string.Empty;
				if (i == selectedId) {
					marker = "▶　　←　";
					marker2 = "　→";
				}
				GUI.BeginGroup (new Rect (0, areaheight * i, areawidth, areaheight));
				GUI.Label (new Rect (0, 0, areawidth, 20), marker + convertSaveApplyData(items [i]) + marker2);
				// Slider drags are not rescaled; Apply checks the total when confirming.
				values [i] = GUI.HorizontalSlider (new Rect (0, 20, areawidth, 30), values [i], minValue, maxValue);
				GUI.EndGroup ();//矩形の終了

			}
			if(GUI.Button (new Rect (0, bottom - areaheight, areawidth, areaheight), "Zキー：OK")){
				Apply ();
			}
			GUI.EndGroup ();//矩形の終了

		}
	}

	void Update () {
		if (complete || values == null) return;
		if (Input.GetAxis ("Vertical") > 0) {
			// Clearing the axes means one press moves the highlight one row instead of repeating
			// every frame; moving past either end wraps around.
			Input.ResetInputAxes();
			selectedId--;
			if (selectedId < 0) {
				selectedId = items.Length - 1;	
			}
		} else if (Input.GetAxis ("Vertical") < 0) {
			Input.ResetInputAxes();
			selectedId++;
			if (selectedId + 1 > items.Length) {
				selectedId = 0;
			}
		} else if (Mathf.Abs(Input.GetAxis ("Horizontal")) > 0) {
			// Horizontal input adds 0.05 times the axis per frame, clamps, then rescales all
			// values to sum to 2.0. With two items at 1.0, nudging the first to 1.05 and scaling
			// by 2/2.05 gives about 1.024 and 0.976.
			values[selectedId] += 0.05f * Input.GetAxis("Horizontal");
			if(values[selectedId] < minValue){
				values[selectedId] = minValue;
			}else if(values[selectedId] > maxValue){
				values[selectedId] = maxValue;
			}
			mapSum(values, minValue+maxValue);
		} else if (Input.GetAxis ("z") > 0) {
			Apply ();	
		}
	}

	/// <summary>
	/// 設定を保存する
	/// </summary>
	void Apply(){
		// An over-budget total is rescaled instead of saved, so the player sees the adjusted
		// values and has to confirm again.
		if (!checkSum (values, minValue + maxValue)) {
			mapSum(values, minValue+maxValue);
			return;	
		}
		for (int i = 0; i < items.Length; i++) {
			// Values are stored as strings, which is the form GetData returns to Apply and OnGUI.
			vars.SetData(items[i], values[i]+string.Empty);	
		}
		this.CompileVars ();

		complete = true;
		onOk.Execute ();
	}
	
	// priavate methods =====================
	private string convertSaveApplyData(string __input){
		string outputString = __input;
		// Display label for a key: the two known keys get Japanese labels, and any other key is
		// shown as it is.
		if (__input == "accelability") {
			outputString = "加速性能";	
		} else if (__input == "controlability") {
			outputString = "コントロール性能";	
		}
		return outputString;
	}

	// ある数値配列を足し合わせたら、
	// biasの値になるかどうかを調べる（要するに数値が分散されてるかどうか調べる
	private bool checkSum(float[] _v, float bias){
		float s = 0;
		for(int i = 0; i < _v.Length; i++){
			s += _v[i];	
		}
		// A total below the budget also passes, so a player may save less than the full 2.0.
		return (s <= bias);
	}

	// ある数値配列の合計値がbiasになるように、
	// 各値をかけ算する
	private float[] mapSum(float[] _v, float bias){
		float s = 0;
		for(int i = 0; i < _v.Length; i++){
			s += _v[i];	
		}
		for(int i = 0; i < _v.Length; i++){
			// Every value is multiplied by the same factor bias/s, so their ratios are kept.
			_v[i] = _v[i] * (bias/s);	
		}
		return _v;
	}

	// 入力された性能値を、対応することなる値にマッピング
	private void CompileVars(){
		// accelability becomes the engine multiplier, and controlability becomes both the rotation
		// and brake multipliers; both keys must already be stored, since both are read back here.
		vars.SetData ("enginepower", vars.GetData("accelability"));
		vars.SetData ("rotatespeed", vars.GetData("controlability"));
		vars.SetData ("brakepower", vars.GetData("controlability"));
		// 気持ち補正
		if(float.Parse(vars.GetData("accelability")) > 1.05f){
			float tmp = float.Parse(vars.GetData("accelability"));
			// 急発進できる速度
			tmp = Mathf.Pow(tmp, 3);
			if(tmp > this.maxValue){
				tmp = this.maxValue;
			}else if( tmp < this.minValue){
				tmp = this.minValue;
			}
			vars.SetData("fliction", ""+(this.minValue+this.maxValue - tmp));
		}else{
			vars.SetData("fliction", "1.0");
		}

	}
}
