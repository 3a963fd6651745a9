/*
 * Draws three bar meters with IMGUI: speed at the bottom left, hit points at the top left and
 * skill recharge at the bottom right. Each meter draws its background texture, then draws the
 * foreground texture inside a group whose width is the filled fraction. When status is not
 * assigned, it falls back to the CarStatus on the same object.
 */
using UnityEngine;

[AddComponentMenu("CustomScripts/HUD/CarStatusHUD")]
public class CarStatusHUD : MonoBehaviour {
	public CarStatus status;
	
	public Texture2D speedMeterBackground;
	public Texture2D speedMeter;

	public Texture2D hpMeterBackground;
	public Texture2D hpMeter;

	public SkillTriggerButton trigger;
	public Texture2D recastMeterBackground;
	public Texture2D recastMeter;

	private float debug;
	private float max_speed = 400.0f;
	private float max_hp = 100.0f;
	
	// Use this for initialization
	void Start () {
		if(!status){
			status = gameObject.GetComponent<CarStatus>();
		}
		if(!status){
			print("注目する車のステータスが見つかりませんでした");
		}
	}
	
	void OnGUI(){
		int right = Screen.width;
		int bottom = Screen.height;
		
		/* meter */
		float velocityMeter = status.getVelocity() / max_speed;

		Rect areaBackground = new Rect(30 , bottom - (speedMeter.height+20), speedMeter.width, speedMeter.height);
		Rect area = new Rect(areaBackground.position.x, areaBackground.position.y, (int)(areaBackground.width * velocityMeter), speedMeter.height);
		
		GUI.Label (areaBackground, speedMeterBackground);
		//メーターグループ
		GUI.BeginGroup(area);
		// The label keeps its full size inside the narrower group, so the group crops the texture
		// instead of squashing it.
		GUI.Label(new Rect(0, 0, areaBackground.width, areaBackground.height), speedMeter);
		GUI.EndGroup();
		
		/* life meter */
		if(hpMeter && hpMeterBackground){
			// The fraction uses the fixed max_hp of 100, so 75 hp fills three quarters of the bar.
			float lifeMeter = status.getHp() / max_hp;
			
			GUI.Label(new Rect(30, 30, hpMeterBackground.width, hpMeterBackground.height), hpMeterBackground);
			//メーターグループ
			GUI.BeginGroup(new Rect(30, 30, lifeMeter * hpMeter.width, hpMeter.height));
			GUI.Label(new Rect(0, 0, hpMeter.width, hpMeter.height), hpMeter);
			GUI.EndGroup(); 
		}

		/* recast meter */
		if(trigger && recastMeter && recastMeterBackground){
			// Fill is getCharging over chargeTime, computed in floating point; this meter is drawn
			// only when a trigger and both textures are set.
			float recastMeterProp = (float)trigger.getCharging() / trigger.chargeTime;
			float x = right - (recastMeter.width + 20);
			float y = bottom - (recastMeter.height + 20);

			GUI.Label(new Rect(x, y, recastMeterBackground.width, recastMeterBackground.height), recastMeterBackground);
			//メーターグループ
			GUI.BeginGroup(new Rect(x, y, recastMeter.width * recastMeterProp, recastMeter.height)); 
			GUI.Label(new Rect(0, 0, recastMeter.width, recastMeter.height), recastMeter);
			GUI.EndGroup(); 
		}
	}
}
