/*
 * Static helper that sets controllability on the CarController of the first objects tagged Player
 * and NPC; an object without that component is skipped.
 */
using UnityEngine;

public class CarRacingUtility : MonoBehaviour {
	
	public CarRacingUtility(){}
	public static void SwitchControllable(bool ctrl){

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		CarController cc = player.GetComponent<CarController>();
		if(cc != null){
			cc.setControllable(ctrl);
		}

		player = GameObject.FindGameObjectWithTag("NPC");
		cc = player.GetComponent<CarController>();
		if(cc != null){
			cc.setControllable(ctrl);
		}
	}
}
