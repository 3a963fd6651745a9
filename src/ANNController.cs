using UnityEngine;

[AddComponentMenu("CustomScripts/コントローラー/人工神経回路型車両コントローラー")]
public class ANNController : CarController {

	BackPropagation net ;

	public ANNController(){}

	// Use this for initialization
	void Start () {
		// Built with 3 inputs and 4 outputs. FixedUpdate reads outputs 0, 1 and 3 and feeds
		// position x, position z and rotation.y as inputs.
		// A net given by setNeuralNet before Start is kept.
		if(net == null)
		net = new BackPropagation(3,3,4);
	}

	public override void FixedUpdate () {
		float[] inputs = new float[3]{this.transform.position.x,this.transform.position.z,this.transform.rotation.y};
		float[] output = net.feedForward(inputs);
		this.setAxcel(output[0]);
		this.setBrake(output[1]);
		// Subtracting 0.5 centres the steering output. For example, an output of 0.8 gives a steer
		// value of 0.3.
		this.setHundle(1f * (output[3]-0.5f));
		base.FixedUpdate ();
	}

	//--[setNeuralNet]-------------------------------
	//
	//@param
	//@return
	//
	// 説明 ： ニューラルネットの設定
	//
	//----------------------------------------------
	public void setNeuralNet(BackPropagation bpg){
		net = bpg;
	}

}
