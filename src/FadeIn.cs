using UnityEngine;

//１ｆ毎に任意の色、不透明度で画面を塗りつぶす。
//画面を見えなくしておいて、徐々に場面が現れるような表現に使う
[AddComponentMenu("イベント/イベント/フェードイン")]
public class FadeIn : GameEvent
{
	/// <summary>
	/// Fade length in seconds; alpha falls by deltaTime/time each frame, so 0.5 makes a full
	/// fade take about half a second of frames.
	/// </summary>
	public float time = 0.5f;
	public Color _color = Color.black;
	
	bool appear = false;
	float alpha = 0;
	Texture2D texture;

	private bool complete=true;

	public override bool getComplete ()
	{
		return complete;
	}

	public override void Execute ()
	{
		try {
			// If a receiver takes the message, this component does no drawing itself; with no
			// receiver on this object it starts its own overlay.
			if (!GetComponent<FadeOut>()) throw new UnityException("RecieveFadeInMode has no receiver");
			base.SendMessage("RecieveFadeInMode",this.time);
		} catch(UnityException e){
			this.alpha = 1.0f;
			this.appear = true;
			complete = false;
		}
	}

	void OnGUI(){
		
		// Alpha starts at 1 and the overlay stops once alpha drops below 0.1.
		if (this.appear) {
			if (!this.texture) this.texture = new Texture2D (32, 32, TextureFormat.RGB24, false);
			
			this.texture.SetPixel (0, 0, new Color (_color.r, _color.g, _color.b));
			this.texture.Apply ();
			
			
			// Clamping deltaTime to 1 keeps one long frame from stepping alpha by more than
			// 1/time.
			float fadeSpeed = Mathf.Clamp01(Time.deltaTime);
			
			// OnGUI runs for several events a frame; alpha steps once, on the repaint.
			if (Event.current.type == EventType.Repaint) this.alpha -= fadeSpeed * (1.0f / time);
			
			GUI.color = new Color (_color.r, _color.g, _color.b,alpha);
			
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), this.texture);
			
			if (this.alpha < 0.1f) {
				this.appear=false;
				complete = true;
			}
		}
	}

}
