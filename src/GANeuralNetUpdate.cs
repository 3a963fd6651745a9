/*
 * Evolves genes with GA that are decoded into the weights of a 3-3-4 BackPropagation network
 * driving a spawned controller. Each generation, MainLoop breeds offspring and starts one
 * CalcFitness coroutine per offspring, so all runs happen at once. It waits until every run is
 * marked as evaluated and then selects the next parents. The best parent of each generation is
 * appended to an XML log, which is saved after the last generation; getComplete then turns true.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

[AddComponentMenu("AI作成/イベント/神経回路調節")]
public class GANeuralNetUpdate : GameEvent {
	public GameObject prefab;
	public Transform startpoint;
	private Particle[] particles=null;
	private Particle[] offspring=null;
	private GA ga;
	private bool active=false;
	private bool isComplete=false;
	public int numParent=30;
	public int numOffspring=200;
	public int numGeneration=1000;
	public float MutateMass=0.00001f;
	public float MutateRatio=0.6f;
	public float CrossOverRatio=0.3f;
	public float previousFitness=20f;

	
	void Start () {
		// Genes of 30 values, each within [-1, 1].
		ga=new GA(numOffspring,numParent,30,1.0f,-1.0f);
		ga.setMutateMass(0.1f);
		particles=ga.getParent();
		isComplete=false;
	}
	
	public override void Execute(){
		StartCoroutine(MainLoop());
	}
	
	public override bool getComplete(){
		return isComplete;
	}
	
	void FixedUpdate () {
		
	}
	
	System.Collections.IEnumerator MainLoop(){
		isComplete=false;
		string output="<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n";
		output+="<nninput>";
		for(int t=0;t<numGeneration;t++){
			offspring=ga.createOffspring(ga.getParent(),numOffspring);
			ga.CrossOver(offspring,CrossOverRatio);
			ga.Mutate(offspring,MutateRatio,MutateMass);
			//reset
			for(int i=0;i<offspring.Length;i++){
				offspring[i].setFitnessed(false);
			}	
			
			//fitness calculation
			for(int i=0;i<offspring.Length;i++){
				StartCoroutine(CalcFitness(i));		
			}
			
			while(!GA.getFitnessed(offspring)){
				yield return 0;	
			}

			// No elites, so the next parents are all drawn by roulette.
			ga.setParent(ga.selection(offspring,numParent,0));
			output+="<nn generation=\""+t+"\" fitness=\""+ga.getParent()[0].getFitness()+"\" gene=\""+Utility.ArrayString(ga.getParent()[0].getPosition())+"\" />\n";
		}
		output+="</nninput>";
		FileIOUtility.saveText(FileIOUtility.getSaveFilePath(),output);
		isComplete=true;
		yield break;
	}
	
	System.Collections.IEnumerator CalcFitness(int index){
		GameObject controller=Instantiate(prefab,startpoint.position,startpoint.rotation) as GameObject;
		ANNControllerFunction ctrl=controller.GetComponent<ANNControllerFunction>();
		BackPropagation bp=CompileGene(offspring[index].getPosition());
		ctrl.setNeuralNet(bp);
		ctrl.setFitness(previousFitness);
		// Fitness acts as a frame budget. It starts at previousFitness and drops by 1 each frame,
		// while checkpoint bonuses added through Check extend it. Reaching the goal early keeps
		// the leftover budget as the score.
		while(ctrl.getFitness()>0 && !ctrl.isGoal()){
			ctrl.setFitness(ctrl.getFitness()-1);
			yield return 0;	
		}
		float fitness=ctrl.getFitness();
		if(ctrl.getFitness()<=0){
			// A run that times out scores about zero plus a small distance term; ending 100 units
			// from the start adds 0.01.
			float distance=Vector3.Distance(controller.transform.position,startpoint.position)*0.0001f;
			fitness+=distance;
		}
		
		offspring[index].setFitness(fitness);
		offspring[index].setBestFitness(fitness);
		offspring[index].setFitnessed(true);
		Destroy(controller);
		yield break;
	}
	BackPropagation CompileGene(float[] gene){
		// Weights are read in the order that getRequireGene counts: 9 input-to-hidden values, then
		// 12 hidden-to-output values. A gene shorter than 21 values gives null.
		BackPropagation bp=new BackPropagation(3,3,4);
		int p=0;
		for(int i=0;i<bp.getNumInput();i++){
			for(int h=0;h<bp.getNumHidden();h++){
				if(p>=gene.Length){
					return null;	
				}
				bp.setWih(i,h,gene[p]);
				p++;
			}
		}
		for(int h=0;h<bp.getNumHidden();h++){
			for(int o=0;o<bp.getNumOutput();o++){
				if(p>=gene.Length){
					return null;	
				}
				bp.setWho(h,o,gene[p]);
				p++;
			}
		}		
		return bp;
	}
}
