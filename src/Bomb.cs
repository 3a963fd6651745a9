/*
 * Homing projectile that chases the object tagged Player and explodes once it gets within radius.
 * Start adds a particle trail and a point light and aims the bomb at the target. Update moves the
 * bomb, counts down its life in frames and removes it when life runs out. On arrival Explode swaps
 * the particles for a Detonator effect and damages the player's CarStatus. From then on, Update
 * keeps the bomb object on the target.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

	public int life = 300;
	public float radius = 1.0f;
	public int damage = 30;
	public bool tail = true;

	public bool blackout;
	public Material material;

	private ParticleSystem particle;
	private bool actived = true;
	private Transform target;
	private CarController ctrl;
	private CarStatus status;
	private Detonator detonator;

	private AudioSource seHit;

	// Use this for initialization
	void Start () {

		// Particle System
		particle = gameObject.AddComponent<ParticleSystem>();
		particle.simulationSpace = ParticleSystemSimulationSpace.World;
		particle.emissionRate = 300;
		particle.startSize = radius*1.5f;
		particle.startSpeed = 10.0f;
		particle.renderer.material = material;

		// Track Target
		target = GameObject.FindGameObjectWithTag("Player").transform;
		ctrl = GameObject.FindGameObjectWithTag("Player").GetComponent<CarController> ();
		status = GameObject.FindGameObjectWithTag("Player").GetComponent<CarStatus> ();
		Light l = gameObject.AddComponent<Light>();
		l.intensity = 8;
		l.range = radius*1.5f;
		l.type = LightType.Point;
		l.flare = Resources.Load<Flare>("50mm Zoom.flare");

		transform.LookAt (target.position);

	}
	
	// Update is called once per frame
	void Update () {
		if (actived) {
			// The distance is measured before moving, so detonation is checked against the
			// position reached in the previous frame.
			float distance = Vector3.Distance (transform.position, target.position);
			if (distance < radius) {
				// Explode
				actived = false;
				Destroy (light);
				Explode ();
			} else {
				if (tail) {
					transform.LookAt (target.position);
				}
				
				float speed = distance / 8 > 3 ? distance / 8 : 3;
				// Each frame the bomb steps distance/8 along its facing. With tail on, the gap
				// shrinks by an eighth per frame: 40 units becomes 35, then about 30.6.
				Vector3 velocity = transform.position + transform.forward * (distance / 8);
				transform.position = velocity;

				// Life
				life--;
				if (life < 0) {
					Destroy (gameObject);
				}
			}
		}

		// 爆発の共有
		if (detonator != null) {
			// detonator sits on the bomb's own object, so this moves the bomb, and with it the
			// explosion, along with the player after impact.
			detonator.transform.position = target.position;
		}
	}
	
	void Explode(){

		if (seHit != null) {
			seHit.PlayOneShot(seHit.clip);
		}

		// Particle System
		Destroy(particle);
		// The Detonator is created only here, so the follow step in Update starts only after
		// impact.
		detonator = gameObject.AddComponent<Detonator>();

		detonator.explodeOnStart = false;
		detonator.size = 50;
		detonator.duration = 3.0f;
		detonator.useWorldSpace = !blackout;
		detonator.Explode ();

		// Update calls Explode right after the distance fell below radius, so on that path this
		// twice-radius test passes and damage is dealt whenever status exists.
		if(Vector3.Distance (transform.position, target.position) < radius*2){
			if(status != null){
				status.damage(damage);
			}
		}

		actived = false;
	}

	/// <summary>
	/// While false, Update neither moves nor detonates the bomb, but the detonator still follows
	/// the target.
	/// </summary>
	public void setActive(bool a){
		actived = a;
	}	

	public bool getActive(){
		return actived;
	}

	public void setSeHit(AudioClip clip){
		// Explode plays a sound only after this has been called; the source does not play on its
		// own.
		seHit = gameObject.AddComponent<AudioSource>();
		seHit.playOnAwake = false;
		seHit.clip = clip;
	}
}
