/*
 * Event that stops the main camera's audio source, adding one if missing, and restarts it looping
 * with the given clip and volume; it completes at once.
 */
using UnityEngine;

[AddComponentMenu("イベント/イベント/BGMの演奏")]
public class SetBGM : GameEvent {

	AudioSource audio;
	public AudioClip bgm;

	public float volume;

	public override void Execute ()
	{
		GameObject g = GameObject.FindWithTag("MainCamera");
		this.audio = g.GetComponent<AudioSource>();
		
		if(!this.audio){
			this.audio = g.AddComponent<AudioSource>();
		}
		this.audio.Stop();
		
		this.audio.clip=this.bgm;
		this.audio.volume = this.volume;
		this.audio.loop=true;
		this.audio.Play();
	}

	public override bool getComplete ()
	{
		return true;
	}
}
