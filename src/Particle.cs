/*
 * Holds one candidate solution for the GA and PSO code: its position, velocity, personal best and
 * fitness, plus a flag that marks it as evaluated.
 */
using UnityEngine;
public class Particle
{
	private float[] position;
	private float[] bestPosition;
	private float[] velocity;
	private float fitness;
	private float bestFitness;
	private int dimension;
	private bool isFitnessed;
	public Particle(int _dimension)
	{
		this.dimension=_dimension;
		position=new float[this.dimension];
		velocity=new float[this.dimension];
		bestPosition=new float[this.dimension];
		for(int i=0;i<this.dimension;i++){
			position[i]=0;
			velocity[i]=0;
		}
		fitness=float.MinValue;
		bestFitness=float.MinValue;
	}
	public float[] getPosition()
	{
		// Getters return copies, while setters keep the passed array itself. An array given to
		// both setPosition and setBestPosition is therefore shared inside, though callers only
		// ever see copies.
		return Utility.CopyArray(position);
	}
	public void setPosition(float[] pos){	
		position=pos;
	}
	public float[] getBestPosition(){
		return Utility.CopyArray(bestPosition);
	}
	public void setBestPosition(float[] pos){	
		bestPosition=pos;
	}
	
	public float[] getVelocity()
	{ 
		return Utility.CopyArray(velocity);
	}
	public void setVelocity(float[] vel){
		velocity=vel;
	}
	public int getDimension(){
		return dimension;	
	}
	public float getBestFitness(){
		return bestFitness;	
	}
	public void setBestFitness(float _f){
		bestFitness=_f;	
	}
	public float getFitness(){
		return fitness;
	}
	public void setFitness(float f){
		fitness=f;
	}
	public void RandomPosition(float max,float min){
		for(int i=0;i<dimension;i++){
			// Draws each coordinate uniformly in [min, max); with max 1 and min -1, a draw of 0.25
			// maps to -0.5.
			position[i]=(max-min)*(float)Utility.NextDouble()+min;
		}
	}
	public bool getFitnessed(){
		return isFitnessed;	
	}
	public void setFitnessed(bool f){
		isFitnessed=f;	
	}		
}
