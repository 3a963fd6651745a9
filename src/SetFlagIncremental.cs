/*
 * Event that adds amount to an integer flag; e.g. "3" with amount 2 becomes "5". A missing or
 * non-integer flag is left unchanged.
 */
using UnityEngine;

public class SetFlagIncremental : GameEvent {

	public string name;
	public int amount;

	public override bool getComplete ()
	{
		return true;
	}
	
	public override void Execute ()
	{
		try{
			GlobalVars glo = GlobalVars.createInstance();
			int temp = int.Parse(glo.GetData(this.name));
			temp+=this.amount;
			glo.SetData(this.name,temp+string.Empty);
		}catch(System.Exception e){

		}
	}
}
