/*
 * Damages the Player-tagged object's CarStatus whenever an NPC enters this trigger, until the
 * player has entered once; after that, NPC entries do nothing.
 */
using UnityEngine;

[AddComponentMenu("ゲームシステム/オーバーキル")]
public class OverKill : MonoBehaviour {
	private bool safeflag;
	public int damage=2000;

	// Use this for initialization
	void Start () {
		safeflag = false;
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.tag=="NPC" && !safeflag){
			CarStatus c = GameObject.FindGameObjectWithTag("Player").GetComponent<CarStatus>();
			c.damage(this.damage);
		}else if(collider.tag=="Player"){
			safeflag=true;
		}
	}
}
