/*
 * Base event: sequences call Execute, then poll getComplete until true.
 */
using UnityEngine;

public class GameEvent : MonoBehaviour {

	public virtual void Execute(){
		print ("もとどおり");
	}

	public virtual bool getComplete(){
		return true;
	}

	public virtual string getEditorMessage(){
		return string.Empty;
	}

}
