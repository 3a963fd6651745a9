using UnityEngine;

[AddComponentMenu("AI作成/チェックポイント処理")]
public class CheckPointGA : MonoBehaviour {
	public int code;
	public float bonus;
	public bool isGoal;
	void Start () {
	
	}
	
	/// <summary>
	/// Only objects that carry XMLControllerFunction are scored; other colliders pass through.
	/// </summary>
	void OnTriggerEnter(Collider obj){
		XMLControllerFunction ctrl=obj.GetComponent<XMLControllerFunction>();
		if(ctrl!=null){
			ctrl.Check(code,bonus);
			if(isGoal){
				ctrl.setGoal(true);	
			}
		}
	}
}
