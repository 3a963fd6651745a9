using UnityEngine;

//１ｆ毎に任意の色、不透明度で画面を塗りつぶす。
//場面->シーンが現れるようにして暗くしていく
[AddComponentMenu("イベント/イベント/フェードアウト")]
public class FadeOut : GameEvent
{
	/// <summary>
	/// Fade length in seconds; alpha rises by deltaTime/time per frame, e.g. 0.5 s reaches full
	/// cover in about half a second.
	/// </summary>
	public float time = 0.5f;
	public Color _color = Color.black;
	float alpha = 0;
	bool appear = false;
	bool fadeoutmode = false;
	Texture2D texture;
	
	public override void Execute ()
	{
		this.alpha = 0.0f;
		this.appear = true;
		fadeoutmode = true;
		
	}

	public override bool getComplete ()
	{
		return true;
	}


	void OnGUI(){
		if (appear) {
			// A very low depth draws this overlay in front of other OnGUI layers.
			GUI.depth = -99999;
			// Fade-out mode keeps raising alpha with no upper stop, so the screen stays covered
			// until the mode is switched.
			if(this.fadeoutmode){
				if (!this.texture) this.texture = new Texture2D (32, 32, TextureFormat.RGB24, false);
			
				float fadeSpeed = Mathf.Clamp01(Time.deltaTime);
			
				// OnGUI runs for several events a frame; alpha steps once, on the repaint.
				if (Event.current.type == EventType.Repaint) this.alpha += fadeSpeed * (1.0f / time);
			
				this.texture.SetPixel (0, 0, new Color (_color.r, _color.g, _color.b,alpha));
				this.texture.Apply ();
				GUI.color = new Color (_color.r, _color.g, _color.b,alpha);
				
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), this.texture);

			}else{
				
				float fadeSpeed = Mathf.Clamp01(Time.deltaTime);
				
				if (Event.current.type == EventType.Repaint) this.alpha -= fadeSpeed * (1.0f / time);

				GUI.color = new Color (_color.r, _color.g, _color.b,alpha);
				
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), this.texture);
				
				if (this.alpha < 0.1f) {
					this.appear=false;
				}
				
			}
		}
	}

	public void SetFadeMode(bool _fadeoutmode,float _time){
		this.fadeoutmode=_fadeoutmode;
		this.time =_time;
	}


	/// <summary>
	/// Receiver for FadeIn's SendMessage: it turns this overlay into a fade-in that lasts the given
	/// time.
	/// </summary>
	public void RecieveFadeInMode(float _time){
		SetFadeMode(false,_time);
	}

}
