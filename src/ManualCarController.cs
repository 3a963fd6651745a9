/*
 * Feeds the z, x and Horizontal input axes to CarController as accelerator, brake and steering
 * each physics step, before the base update runs.
 */
using UnityEngine;

[AddComponentMenu("CustomScripts/コントローラー/マニュアル車両コントローラー")]
public class ManualCarController : CarController {
	private Vector3 previousPosition;

	public override void FixedUpdate ()
	{

		setAxcel (Input.GetAxis ("z"));
		setBrake (Input.GetAxis ("x"));
		setHundle (Input.GetAxis ("Horizontal"));


		base.FixedUpdate ();


		previousPosition = this.transform.position;
		//ここでdamageをくらわせる
		if (Input.GetAxis ("r") > 0.5 && this.getControllable ()) {
			CarStatus status = this.GetComponent<CarStatus> ();
			if (status != null) {
				status.damage (65531);
			
			}
		}

	}
}
