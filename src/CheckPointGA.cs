using UnityEngine;

[AddComponentMenu("AI作成/チェックポイント処理")]
public class CheckPointGA : MonoBehaviour {
	public int code;
	public float bonus;
	public bool isGoal;
	void Start () {
	
	}
	
	/// <summary>
	/// Only objects that carry XMLControllerFunction or ANNControllerFunction are scored; other
	/// colliders pass through.
	/// </summary>
	void OnTriggerEnter(Collider obj){
		XMLControllerFunction ctrl=obj.GetComponent<XMLControllerFunction>();
		if(ctrl!=null){
			ctrl.Check(code,bonus);
			if(isGoal){
				ctrl.setGoal(true);	
			}
		}
		ANNControllerFunction ann=obj.GetComponent<ANNControllerFunction>();
		if(ann!=null){
			ann.Check(code,bonus);
			if(isGoal)
				ann.setGoal(true);
		}
	}
}
