/*
 * Runs a real-coded genetic algorithm over Particle objects, using only their positions and
 * fitness. A caller breeds offspring from the parents by fitness-proportional draws and applies
 * CrossOver and Mutate in place. It then scores the offspring itself and passes them to selection,
 * whose result becomes the next parents through setParent. The constructor's random parents and
 * every mutated gene stay within [min, max].
 */
using UnityEngine;

public class GA
{
	private int numIndividual;
	private int numParent;
	private int numDimension;
	private int numElete;
	private float max, min;
	private FitnessFunction function;
	private Particle[] parents;
	public float CrossOverRatio=0.4f;
	public float MutateRatio=0.6f;
	public float MutateMass=1f;
	public GA(int _numIndividual, int _numParent, int _numDimension, float _max, float _min)
	{
		this.numIndividual=_numIndividual;
		this.numParent=_numParent;
		this.numDimension=_numDimension;
		max=_max;
		min=_min;
		parents=new Particle[this.numParent];
		for(int i=0;i<this.numParent;i++){
			parents[i]=new Particle(numDimension);
			parents[i].setFitness(float.MinValue);
			parents[i].setBestFitness(float.MinValue);
			parents[i].RandomPosition(max,min);
			parents[i].setBestPosition(parents[i].getPosition());
		}
	}
	
	public void setFunction(FitnessFunction f){
		function=f;
	}
	
		
	public void setMutateMass(float m){
		MutateMass=m;
	}
	
	public void setNumElete(int e){
		numElete=e;	
	}
	
	public int getNumElete(){
		return numElete;	
	}
	
	public int getNumParent(){
		return numParent;	
	}
	
	public int getNumIndividual(){
		return numIndividual;	
	}
	
	public Particle[] getParent(){
		return parents;	
	}
	
	public void setParent(Particle[] p){
		parents=p;	
	}
	
	public float getMax(){
		return max;	
	}
	
	public float getMin(){
		return min;	
	}
	
	/// <summary>
	/// True only when every particle has been marked as evaluated; the updaters poll it as a
	/// barrier while their evaluations run in parallel.
	/// </summary>
	public static bool getFitnessed(Particle[] p){
		for(int i=0;i<p.Length;i++){
			if(!p[i].getFitnessed()){
				return false;	
			}
		}
		return true;
	}
	//initialize fitness array
	public void initFitness(){
		// Requires setFunction first; each parent's best fitness is reset to its current fitness.
		for(int i=0;i<parents.Length;i++){
			float fit=function.getFitness(parents[i].getPosition());
			parents[i].setFitness(fit);
			parents[i].setBestFitness(fit);	
		}
	}
	
	//generate next generation parent
	public Particle[] selection(Particle[] offspring,int numParent,int _numElete=0){
		Particle[] nextparents=new  Particle[numParent];
		float[] fit=getFitnessArray(offspring);
		// The elite slots hold the best offspring as they are; the rest are drawn by roulette.
		Particle[] best=SortByFitness((Particle[])offspring.Clone());
		for(int i=0;i<_numElete;i++)nextparents[i]=best[i];
		for(int i=_numElete;i<nextparents.Length;i++){
			nextparents[i]=offspring[roulette(fit)];
		}
		
		// Sorted in descending order, so index 0 is the best parent, which callers read as the
		// result of the generation.
		nextparents=SortByFitness(nextparents);
		return nextparents;
	}
	
	public Particle[] createOffspring(Particle[] _parent,int _amount){
		float[] fit=getFitnessArray(_parent);
		Particle[] offspring=new Particle[_amount];
		for(int i=0;i<offspring.Length;i++){
			offspring[i] = new Particle(numDimension);
			// getPosition returns a copy, so offspring never share gene arrays with their parents.
			offspring[i].setPosition(_parent[roulette(fit)].getPosition());
			offspring[i].setBestPosition(offspring[i].getPosition());
		}
		return offspring;
	}
	
	//CrossOver(One-point crossover)
	public void CrossOver(Particle[] offspring,float _crossoverratio){
		//不完全なものは考慮しない
		for(int i=0;i<offspring.Length-1;i+=2){
			if(Utility.NextDouble()<_crossoverratio){
				float[] a=offspring[i].getPosition();
				float[] b=offspring[i+1].getPosition();
				// cpos lies in [0, length-1], and at 0 the whole genes are exchanged. For example,
				// length 4 with cpos 2 swaps genes 2 and 3.
				int cpos=(int)((a.Length)*Utility.NextDouble());
				for(int j=cpos;j<a.Length;j++){
					float tm=a[j];
					a[j]=b[j];
					b[j]=tm;	
				}
				offspring[i].setPosition(a);
				offspring[i].setBestPosition(a);
				offspring[i+1].setPosition(b);
				offspring[i+1].setBestPosition(b);
			}
		}
	}

	public void Mutate(Particle[] offspring,float _mutateratio,float _mutatemass){

		for(int i=0;i<offspring.Length;i++){
			float[] pos=Utility.CopyArray(offspring[i].getPosition());
			for(int j=0;j<pos.Length;j++){
				if(Utility.NextDouble()<_mutateratio){
					// Adds a uniform step in [-mass, mass) and then clamps, so a gene sitting at
					// max can only stay there or fall.
					pos[j]+=_mutatemass*((float)Utility.NextDouble()-0.5f)*2f;	
					pos[j]=checkRange(pos[j]);
				}
			}
			offspring[i].setPosition(pos);
			offspring[i].setBestPosition(pos);
		}	
	}
	
	//round rule
	private int roulette(float[] table){
		// Weights are fitness minus the minimum, so the worst gets weight zero. With [1,3,5] the
		// weights are [0,2,4], summing to 6; a draw of 0.5 gives 3, and subtracting 0, 2 and 4
		// leaves 3, 1 and -3, so index 2 is chosen. If all values are equal, the sum is 0 and
		// index 0 is returned.
		float sum=0;
		float min=getMin(table);
		for(int i=0;i<table.Length;i++){
			sum+=(table[i]-min);
		}
		sum*=(float)Utility.NextDouble();
		for(int i=0;i<table.Length;i++){
			sum-=(table[i]-min);
			if(sum<=0)return i;
		}
		// Reached only when rounding or an infinite sum outlasts every subtraction.
		return table.Length-1;
	}
	private float getMin(float[] table){
		float m=float.MaxValue;
		for(int i=0;i<table.Length;i++){
			if(table[i]<m)m=table[i];	
		}
		return m;
	}
	//get fitness array
	private float[] getFitnessArray(Particle[] p){
		float[] fit=new float[p.Length];
		for(int i=0;i<fit.Length;i++){
			fit[i]=p[i].getFitness();
		}
		return fit;
	}
	
	private Particle[] SortByFitness(Particle[] p){
		for(int i=0;i<p.Length;i++){
			for(int j=i+1;j<p.Length;j++){
				// Exchange sort into descending fitness, done in place: the argument array itself
				// is reordered and returned.
				if(p[i].getFitness()<p[j].getFitness()){
					Particle t=p[i];
					p[i]=p[j];
					p[j]=t;
				}
			}
		}
		return p;
	}
	
	private float checkRange(float v){
		if(v>max){
			v=max;	
		}else if(v<min){
			v=min;	
		}
		return v;
	}	
}
