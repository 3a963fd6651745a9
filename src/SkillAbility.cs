/*
 * Base skill: Execute is the hook subclasses override to trigger their effect.
 */
using UnityEngine;

public class SkillAbility : MonoBehaviour {

	public virtual void Execute(){
	}
}
