/*
 * Holds the score of one run of a network-driven controller: the checkpoint bits already reached,
 * a fitness value and a goal flag.
 */
using UnityEngine;

[AddComponentMenu("AI作成/評価用人工神経回路型コントローラ")]
public class ANNControllerFunction : ANNController {
	public int checkpoint;	//評価用
	public float fitness;
	bool goalflag;
	public ANNControllerFunction(){
	}
	public int getCheckedPoint(){
		return checkpoint;	
	}
	
	public void addCheckedPoint(int b){
		checkpoint|=b;
	}
	
	public float getFitness(){
		return fitness;	
	}
	
	public void setFitness(float f){
		fitness=f;
	}
	
	public bool isGoal(){
		return goalflag;	
	}
	
	public void setGoal(bool g){
		goalflag=g;
	}
	
	/// <summary>
	/// Adds value only when none of mask's bits are set yet, then sets them, so each checkpoint
	/// scores once per run.
	/// </summary>
	public void Check(int mask,float value){
		if((checkpoint & mask)==0){
			addCheckedPoint(mask);
			fitness+=value;
		}
	}
}
