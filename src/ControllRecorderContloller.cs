/*
 * Trigger gate for recording. With mode true, a Player entering starts a recording from a reset
 * pose; with mode false, entering ends the recording and saves the export to a file.
 */
using UnityEngine;

public class ControllRecorderContloller : MonoBehaviour {
	public bool mode;
	public Transform defaultTransform;
	private bool started;
	public ControllRecorderContloller(){
	}
	
	void OnTriggerEnter(Collider c){
		if(c.CompareTag("Player")){
			if(mode){
				StartRecord(c);
			}else{
				FinishRecord(c);	
			}
		}
	}
	
	
	private void StartRecord(Collider collider){
		ControllRecorder recorder=collider.GetComponent<ControllRecorder>();
		// Only an idle recorder starts, so passing the start gate again during a run neither
		// restarts the recording nor teleports the car.
		if(!recorder.getActive()){
			recorder.setCnt(0);
			recorder.setActive(true);
			ManualCarController ctrl=collider.GetComponent<ManualCarController>();
			ctrl.setVelocity(Vector3.zero);
			collider.transform.position = defaultTransform.position;
			collider.transform.rotation = defaultTransform.rotation;
		}
	}
	
	private void FinishRecord(Collider collider){
		ControllRecorder recorder=collider.GetComponent<ControllRecorder>();
		if(recorder.getActive()){
			recorder.setActive(false);
			FileIOUtility.saveText(FileIOUtility.getSaveFilePath(),recorder.Export());
		}
	}
}
