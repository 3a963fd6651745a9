/*
 * Event that plays its clip once through an AudioSource added to the main camera at Start; it
 * completes at once, without waiting for the sound.
 */
using UnityEngine;

[AddComponentMenu("イベント/イベント/効果音の再生")]
public class PlaySound : GameEvent {

	private AudioSource source;
	public AudioClip se;


	// Use this for initialization
	void Start () {
		if(!this.source)
		this.source = GameObject.FindWithTag("MainCamera").gameObject.AddComponent<AudioSource>();
		this.source.playOnAwake = false;
		this.source.clip = this.se;
	}

	public override void Execute (){
		if(this.source!=null)
			this.source.PlayOneShot(this.se);
	}
	
	public override bool getComplete ()
	{
		return true;
	}
}
