/*
 * Kinematic car movement built on a CharacterController. Each FixedUpdate turns the axcel, brake
 * and hundle inputs into a velocity change, adds gravity, moves and rotates the car, and turns
 * side collisions into a rebound force and damage to status. Subclasses set the inputs before
 * calling base.FixedUpdate. The inputs are zeroed after every controllable step, so they must be
 * set again on each tick. Update caches the horizontal speed that scales engine force, and Apply
 * multiplies the tuning fields by saved settings.
 */
using UnityEngine;

public class CarController : MonoBehaviour {

	//プレイヤー状態の変数
	//velosity：速度ベクトル
	//velocity：速度＝ブウォンブウォンのときの数値
	Vector3 velocity;
	
	//コンポーネントをセット
	public CharacterController controller;

	public float fliction = 0.01f;
	public float enginePower = 0.1f;
	public float brakePower = 0.05f;
	public float rotateSpeed = 1.0f;	
	public float dullness = 1.0f;
	public int fiber = 30;
	public float gravity = 1.0f;

	public CarStatus status;

	private Transform _transform;
	private Vector3 externalForce;
	protected bool isGround;

	// 操作可能であるか
	private bool isControllable = true;

	//操作系統
	private float _currentVelocity;
	private float axcel;
	private float brake;
	private float hundle;

	//-------------------------------------
	// 初期化
	//-------------------------------------
	void Awake(){
		// 貴様はたして外部から与えられた衝撃を受けるか!?
		externalForce = Vector3.zero;
		velocity = Vector3.zero;

		// Rotation in FixedUpdate is applied to this transform, so controller must be assigned
		// before Awake runs.
		_transform = controller.transform;
		if(!_transform){
			_transform = this.transform;
			if(!_transform){
				print("no Transform found in this object");
			}
		}
		isGround = false;
	}

	public virtual void FixedUpdate(){

		// While not controllable, nothing moves, gravity is not applied, and pending inputs and
		// external force are kept for later.
		if(isControllable){
			//	操作処理
			Vector3 resistVelocity = Vector3.zero;	// 摩擦
			Vector3 decelarate = Vector3.zero;		// 減速力
			Vector3 engine = Vector3.zero;			// エンジン力

			//地面にいたら
			if(isGround){

				//XZ平面上の速度を取得する
				float currentVelocity = this.getUniplanarVelocity();

				//摩擦による減速力（移動のさまたげになる力）		
				resistVelocity = fliction * velocity;
				// Engine force is scaled by a sigmoid of the speed cached in Update. At rest the
				// factor is 0.5; with dullness 1 and speed 2 it is about 0.88. This makes starts
				// from standstill weaker than acceleration at speed.
				engine = enginePower * AccelFunction(_currentVelocity) * this.transform.forward * axcel;
				// Braking and friction both scale with the whole current velocity, so they shrink
				// as the car slows rather than stopping it abruptly.
				decelarate = brake * brakePower * velocity;
			}

			// 回転
			Vector3 rotate = new Vector3(0,hundle, 0);

			// 速度変化（力）= エンジン力 - (抵抗力 +　減速力) + 外部から受けた力
			Vector3 velocityChangeVector = engine - (resistVelocity + decelarate) + externalForce;

			//速度を増減
			velocity += velocityChangeVector;

			// 重力
			velocity.y -= gravity * Time.deltaTime;

			//移動を実行
			CollisionFlags flags = controller.Move (velocity * Time.deltaTime);

			//回転を実行
			_transform.Rotate (rotate* Time.deltaTime, rotateSpeed * Mathf.Abs(hundle));

			//自分の衝撃の数値を初期化
			externalForce = Vector3.zero;

			// 当たった物体によって反動を調整してみる
			if((controller.collisionFlags & CollisionFlags.Sides) != 0){
				// A side hit makes the next step add 1.3 times the reversed velocity, so the car
				// bounces back harder than it hit. The force is used once and then cleared.
				externalForce = -1.3f * velocity;
				// Damage is the excess over fiber in units of fiber, truncated. With fiber 30 and
				// speed 50, the rebound is 65 and the damage is (65-30)/30 = 1 point; it is dealt
				// only when status is assigned.
				if(Mathf.Sqrt(externalForce.sqrMagnitude) > fiber && status){
					status.damage((int)((Mathf.Sqrt(externalForce.sqrMagnitude) - fiber)/fiber));
				}
			}
			//もし地面だったら、地面にいるフラグをtrueにする
			//当たった場所の法線 = CollisionFlags.CollidedBelow
			isGround = ((flags & CollisionFlags.Below) != 0);

			this.axcel = 0.0f;
			this.brake = 0.0f;
			this.hundle = 0.0f;
		}
	}

	void Update(){
		// The speed is sampled per rendered frame and read by the next physics step's
		// AccelFunction.
		_currentVelocity = this.getUniplanarVelocity();
	}

	//外部から力を受ける
	public void setExternalForce(Vector3 force){
		// Replaces any pending force, while addExternalForce accumulates onto it; either one is
		// consumed by the next controllable FixedUpdate.
		externalForce = force;
	}
	public void addExternalForce(Vector3 force){
		externalForce += force;
	}
	
	//外部から力を受けているか
	public Vector3 getExternalForce(){
		return externalForce;
	}

	//速度を投げる
	public Vector3 getVelocity(){
		return velocity;
	}
	
	//速度を設定
	public void setVelocity(Vector3 v){
		velocity = v;
	}

	public void setControllable(bool _ctrl){
		isControllable = _ctrl;
	}
	public bool getControllable(){
		return isControllable;
	}
	public void setAxcel(float a){
		this.axcel = a;
	}
	public void setBrake(float b){
		this.brake = b;
	}
	public void setHundle(float h){
		this.hundle = h;
	}

	//--[Apply]-------------------------------
	//
	//@param
	//@return
	//
	// 説明 ：　保存した設定を反映する
	//
	//----------------------------------------------
	public void Apply(){
		// Model
		GlobalVars vars = GlobalVars.createInstance();
		// Each saved value multiplies the current field rather than replacing it, so repeated
		// calls compound: enginePower 0.1 with a saved 1.2 becomes 0.12, then 0.144.
		if(vars.GetData("fliction") != null){
			fliction *= float.Parse(vars.GetData("fliction"));
		}
		if(vars.GetData("enginepower") != null){
			enginePower *= float.Parse(vars.GetData("enginepower"));
		}
		if(vars.GetData("brakepower") != null){
			brakePower *= float.Parse(vars.GetData("brakepower"));
		}
		if(vars.GetData("rotatespeed") != null){
			rotateSpeed *= float.Parse(vars.GetData("rotatespeed"));
		}
	}

	//--[AccelFunction]-------------------------------
	//
	//@param
	//@return
	//
	// 説明 ：　入力された速度によって、アクセルの影響度を制御する
	//
	//----------------------------------------------
	private float AccelFunction(float input){
		// k = 1/dullness, so a larger dullness flattens the curve and full engine strength arrives
		// only at higher speeds.
		float k = 1.0f/dullness;
		float exp = Mathf.Exp(-1.0f*input * k);
		float output = 1.0f/(1.0f + exp);
		return output;
	}

	//--[getUniplanarVelocity]-----------------------
	//
	//@param
	//@return
	//
	// 説明 ： XZ平面の速度を投げる
	//
	//----------------------------------------------
	private float getUniplanarVelocity () {
		Vector3 _velocity = getVelocity ();
		// The y component is left out, so falling or climbing does not count as speed.
		float currentVelocity = Mathf.Sqrt(Mathf.Pow(_velocity.x, 2)+Mathf.Pow(_velocity.z, 2));
		return currentVelocity;
	}

}
