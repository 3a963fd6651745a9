/*
 * Tracks a car's hit points and handles its destruction. When damage would push hp below minHp, it
 * explodes the car's Detonator, stops and freezes its ManualCarController, hides the renderer,
 * removes its particle system, and after waitForGameover seconds runs gameover. It also reports
 * horizontal speed, which the HUD reads.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("CustomScripts/コントローラー/車両ステータス")]
public class CarStatus : MonoBehaviour {

	// 識別タグ ============================
	public static int Player = 0;
	public static int NPC = 1;
	// ====================================

	public int maxHp = 100;
	public int minHp;

	private int hp;

	public float waitForGameover;
	public GameEventSequence gameover;

	public int statusTag = NPC;

	private Vector3 preposition;

	public void Awake () {
		hp = maxHp;
	}

	public int getHp(){
		return hp;
	}

	public void damage(int _damage){
		// Negative damage heals, capped at maxHp. Reaching exactly minHp does not destroy the car;
		// only going below it does, after which hp is pinned at minHp.
		hp -= _damage;
		if (hp > maxHp) {
			hp = maxHp;
		} else if (hp < this.minHp) {
			hp = this.minHp;
			gameObject.GetComponent<Detonator> ().Explode ();
			
			// 行動制限
			CarController ctrl = gameObject.GetComponent<ManualCarController> ();
			ctrl.setVelocity (Vector3.zero);
			ctrl.setControllable (false);
			
			gameObject.renderer.enabled = false;
			
			// パーティクル
			Destroy (gameObject.GetComponent<ParticleSystem>());

			if(gameover != null){
				// Without a gameover sequence, the car is destroyed but nothing further is
				// started.
				StartCoroutine (this.waitGameOver ());
			}
		}
	}

	// 車両の速度を投げる
	public float getVelocity(){
		CarController ctrl = gameObject.GetComponent<ManualCarController> ();
		Vector3 _velocity = ctrl.getVelocity ();
		float currentVelocity = Mathf.Sqrt(Mathf.Pow(_velocity.x, 2)+Mathf.Pow(_velocity.z, 2));
		return currentVelocity;
	}

	private IEnumerator waitGameOver(){
		yield return new WaitForSeconds(this.waitForGameover);
		this.gameover.Execute();
	}

	public int getStatusTag(){
		return this.statusTag;
	}






}
