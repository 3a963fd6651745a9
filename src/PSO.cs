/*
 * Runs particle swarm optimisation over Particle positions, maximising a FitnessFunction. The
 * calls must go createParticle, setFitnessFunction, initParticle, then update and calcFitness in
 * turn. update only moves the particles, while calcFitness refreshes each particle's best and the
 * swarm-wide best.
 */
using UnityEngine;

public class PSO{
	public string strLbest;
	private Particle[] particles;
	private FitnessFunction function;
	private float bestFitness;
	private float[] bestPosition;
	private float c1;//μ
	private float c2;//λ
	private float inertia;//ν
	private float max,min;
	public PSO(){
		
	}
	//個体先生の出力
	public void createParticle(int numDimension,int numParticle){
		particles=new Particle[numParticle];
		for(int i=0;i<numParticle;i++)particles[i]=new Particle(numDimension);
		c1=0.9f;
		c2=0.9f;
		inertia=0.729f;
	}
	
	//個体先生の初期化
	public void initParticle(float _max,float _min){
		for(int i=0;i<getNumParticle();i++){
			particles[i].RandomPosition(_max,_min);	
		}
		// The swarm best starts at particle 0's position; because bestFitness is float.MinValue,
		// the first calcFitness replaces it.
		bestPosition=particles[0].getPosition();
		bestFitness=float.MinValue;
		max=_max;
		min=_min;
		calcFitness();
	}
	
	//Fitness Calculation recalc
	public void calcFitness(){
		float best=float.MinValue;
		for(int i=0;i<getNumParticle();i++){
			float _f=function.getFitness(particles[i].getPosition());//Fit先生
			particles[i].setFitness(_f);
			
			//個体先生のbest
			if(_f>particles[i].getBestFitness()){
				particles[i].setBestFitness(_f);
				particles[i].setBestPosition(particles[i].getPosition());
			}
			//私のbest
			if(bestFitness<_f){
				bestFitness=_f;
				bestPosition=particles[i].getPosition();
			}
			if(_f>best){
				best=_f;	
			}
		}
		// strLbest shows the best of this evaluation only, while bestFitness keeps the best ever
		// seen.
		strLbest="このときのベスト："+best;
	}
		//個体先生meの位置
	public void update(){
		for(int i=0;i<getNumParticle();i++){
			float[] pos=new float[particles[i].getDimension()];
			float[] vel=particles[i].getVelocity();
			for(int j=0;j<particles[i].getDimension();j++){
				// v = inertia*v + c1*r1*(personal best - x) + c2*r2*(swarm best - x). With x 0, v
				// 0, personal best 0.5, swarm best 1 and both r equal to 0.5, this gives
				// 0.9*0.5*0.5 + 0.9*0.5*1 = 0.675.
				vel[j]=
					inertia*particles[i].getVelocity()[j]+
					(c1*(float)Utility.NextDouble())*(
							particles[i].getBestPosition()[j]
							-particles[i].getPosition()[j])+
					(c2*(float)Utility.NextDouble()*
							(bestPosition[j]-
							particles[i].getPosition()[j]));
			}
			particles[i].setVelocity(vel);
			for(int j=0;j<particles[i].getDimension();j++){
				pos[j]=particles[i].getPosition()[j]+particles[i].getVelocity()[j];
				// After moving, positions are clamped to [min, max].
				if(pos[j]>max){
					pos[j]=max;	
				}else if(pos[j]<min){
					pos[j]=min;	
				}
			}
			particles[i].setPosition(pos);
		}
	}
	
	public Particle[] getParticles(){
		return particles;	
	}
	public void setParticles(Particle[] _p){
		particles=_p;
	}
	
	public float[] getBestPosition(){
		return bestPosition;	
	}
	
	public float getBestFitness(){
		return bestFitness;	
	}
	
	public int getNumParticle(){
		return particles.Length;	
	}
	
	public float getMax(){
		return max;	
	}
	
	public float getMin(){
		return min;	
	}
	
	public void setFitnessFunction(FitnessFunction f){
		function=f;	
	}
}
