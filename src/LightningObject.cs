/*
 * Places itself at a random point around the Player-tagged object at a fixed height, then each
 * frame faces the player and counts life down, destroying its object once life goes below zero.
 */
using UnityEngine;


public class LightningObject : MonoBehaviour {
	bool lighting=false;

	public float distance = 500.0f;
	public float height=88;
	public int life = 10;

	private Transform target;

	// Use this for initialization
	void Start () {
		SetUp();
	}
	
	// Update is called once per frame
	void Update () {
		if(lighting){
			life--;
			this.transform.LookAt(this.target.position);
		}
		// With life 10 the object is destroyed in its 11th Update, when life reaches -1.
		if(life<0){
			Destroy(this.gameObject);
		}
	}

	public void SetUp(){
		target = GameObject.FindGameObjectWithTag("Player").transform;
		float direction = (float)(2.0 * Mathf.PI * Utility.NextDouble() );
		this.distance = (float)(this.distance * Utility.NextDouble() + (this.distance*0.1f));
		this.transform.position=new Vector3(target.position.x+this.distance*Mathf.Cos(direction),this.height,target.position.z+this.distance*Mathf.Sin(direction));
		lighting=true;
	}
}
