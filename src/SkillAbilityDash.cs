/*
 * Dash skill: Execute adds power along the car's forward direction to the controller's external
 * force, bursts the attached particle system and lets it fade, shows an image overlay briefly, and
 * plays a sound.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("ゲームシステム/スキルシステム/スキル/ダッシュ")]
public class SkillAbilityDash : SkillAbility {
	
	public float power=300;
	public Texture2D imageEffect;
	public AudioClip se;
	
	
	private CarController ctrl;
	private ParticleSystem effect;
	private int imageEffectActive=0;
	private AudioSource source;
	
	// Use this for initialization
	void Start () {
		ctrl = this.gameObject.GetComponent<CarController>();
		effect = this.gameObject.GetComponent<ParticleSystem>();
		if(this.se!=null && this.source==null){
			this.source = GameObject.FindWithTag("MainCamera").AddComponent<AudioSource>();
			this.source.clip = se;
			this.source.playOnAwake = false;
		}
	}
	
	public override void Execute ()
	{
		if(this.ctrl!=null){
			// The push is added to any external force already set, so repeated dashes stack.
			Vector3 force =this.ctrl.transform.forward * this.power + this.ctrl.getExternalForce();
			this.ctrl.setExternalForce(force);
			
			
		}
		if(this.effect!=null){
			//ここでParticleを出して一定時間相手を画面外に見えなくすればよい
			this.effect.emissionRate=9000;
			StartCoroutine(this.decayParticle());
			
		}
		
		if(this.imageEffect!=null){
			// The image is drawn for three OnGUI calls, which may span fewer than three frames
			// since OnGUI runs per GUI event.
			this.imageEffectActive = 3;
		}
		
		//SE
		if(this.source!=null){
			this.source.PlayOneShot(this.se);
		}
	}
	
	IEnumerator decayParticle(){
		float rate = this.effect.emissionRate;
		while(rate>1){
			if(this.effect!=null){
				// Emission falls 10% per frame from 9000 and drops below 1 after about 87 frames,
				// then is set to 0.
				this.effect.emissionRate*=0.9f;
				rate = this.effect.emissionRate;
				yield return 0;
			}else{
				break;
			}
		}
		if(this.effect!=null){
			this.effect.emissionRate=0;
		}
	}
	
	
	void OnGUI(){
		if(imageEffectActive>0){
			GUI.Label(new Rect(0,0,imageEffect.width,imageEffect.height),imageEffect);
			--imageEffectActive;
		}
	}
	
	
	
}
