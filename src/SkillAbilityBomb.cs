/*
 * Skill that, when executed, plays its shot sound and spawns a new Bomb object at this object's
 * position, handing it life, radius, damage, tail, blackout, material and the hit sound.
 */
using UnityEngine;

[AddComponentMenu("ゲームシステム/スキルシステム/スキル/ボム")]
public class SkillAbilityBomb : SkillAbility {
	
	public Material material;
	public AudioClip seShot;
	public AudioClip seHit;

	private AudioSource sourceShot;

	public int life=50;
	public float radius=1.0f;
	public int damage=30;
	public bool tail=true;
	public bool blackOut = true;
	
	// Use this for initialization
	void Start () {
		// The shot source is created only when a clip is set, so Execute stays silent without one.
		if(this.seShot!=null){
			this.sourceShot = this.gameObject.AddComponent<AudioSource>();
			this.sourceShot.playOnAwake=false;
			this.sourceShot.clip=this.seShot;
			
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	public override void Execute ()
	{

		if(this.sourceShot!=null){
			this.sourceShot.PlayOneShot(this.sourceShot.clip);
		}
		GameObject g = new GameObject("Bomb");
		g.transform.position=this.transform.position;
		Bomb b= g.AddComponent<Bomb>();
		b.life = this.life;
		b.radius = this.radius;
		b.damage = this.damage;
		b.tail = this.tail;
		b.blackout = this.blackOut;
		b.material = this.material;
		
		if(this.seHit!=null){
			b.setSeHit(this.seHit);
		}
	}
}
