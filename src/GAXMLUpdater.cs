/*
 * Evolves open-loop control tracks with GA. Each gene holds numPerGene samples for each of handle,
 * axcel, brake and boost, laid end to end. Each generation spawns one controller per offspring,
 * loads the gene into it as XML and scores the run. New parents are selected once every run is
 * marked as evaluated. With preset "filechoose", all parents start from a recorded file instead of
 * random values in [-1, 1]. After the last generation, the best parent is saved as XML.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

[AddComponentMenu("AI作成/イベント/XML調節")]
public class GAXMLUpdater : GameEvent {
	public GameObject prefab;
	public Transform startpoint;
	private Particle[] particles=null;
	private Particle[] offspring=null;
	private GA ga;
	private float[] defaultGene;
	private bool active=false;
	private bool isComplete=false;
	public int numParent=30;
	public int numOffspring=200;
	public int numGeneration=1000;
	public float MutateMass=0.00001f;
	public float MutateRatio=0.6f;
	public float CrossOverRatio=0.3f;
	public float previousFitness=20f;
	public int numPerGene = 5000;
	public string preset=string.Empty;
	

	
	void Start () {
		// The dimension is numPerGene * 4, for example 20000 for the default 5000 samples per
		// track.
		ga=new GA(numOffspring,numParent,numPerGene*4,1.0f,-1.0f);
		ga.setMutateMass(MutateMass);
		particles=ga.getParent();
		isComplete=false;
	}
	
	public override void Execute(){
		
		if(preset=="filechoose"){
			defaultGene=DecompileGene(FileIOUtility.ReadText(FileIOUtility.getReadFilePath()));
			for(int i=0;i<numParent;i++){
				// All parents start identical, so in the first generation only mutation makes them
				// differ.
				ga.getParent()[i].setPosition(defaultGene);	
				ga.getParent()[i].setBestPosition(defaultGene);
				particles=ga.getParent();
			}
		}
		StartCoroutine(MainLoop());
	}
	
	public override bool getComplete(){
		return isComplete;
	}
	
	void FixedUpdate () {
		
	}
	
	System.Collections.IEnumerator MainLoop(){
		isComplete=false;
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

			ga.setParent(ga.selection(offspring,numParent,0));
		}
		// Parent 0 is the best, after selection's descending sort.
		string output=CompileGene(ga.getParent()[0].getPosition());
		FileIOUtility.saveText(FileIOUtility.getSaveFilePath(),output);
		isComplete=true;
		yield break;
	}
	
	System.Collections.IEnumerator CalcFitness(int index){
		GameObject controller=Instantiate(prefab,startpoint.position,startpoint.rotation) as GameObject;
		XMLControllerFunction ctrl=controller.GetComponent<XMLControllerFunction>();
		string xml=CompileGene(offspring[index].getPosition());
		ctrl.Load(xml);
		ctrl.setFitness(previousFitness);
		while(ctrl.getFitness()>0 && !ctrl.isGoal()){
			ctrl.setFitness(ctrl.getFitness()-1);
			yield return 0;	
		}
		// Scored the same way as GANeuralNetUpdate: the leftover budget at the goal, or about zero
		// plus distance * 0.0001 on timeout.
		float fitness=ctrl.getFitness();
		if(ctrl.getFitness()<=0){
			float distance=Vector3.Distance(controller.transform.position,startpoint.position)*0.0001f;
			fitness+=distance;
		}
		
		offspring[index].setFitness(fitness);
		offspring[index].setBestFitness(fitness);
		offspring[index].setFitnessed(true);
		Destroy(controller);
		yield break;
	}
	
	string CompileGene(float[] gene){
		// k keeps counting across the four tracks. With numPerGene 2 and an 8-value gene, handle
		// gets g0,g1, axcel g2,g3, brake g4,g5 and boost g6,g7. k % gene.Length wraps a shorter
		// gene around instead of reading past its end.
		int k=0;
		float[] p=new float[numPerGene];
		string xml="<?xml version=\"1.0\" encoding=\"utf-16\" ?>\n<XmlController>\n";
		xml+="<handle>";
		p=new float[numPerGene];
		for(int i=0;i<numPerGene;i++){
			p[i]=gene[k%gene.Length];
			k++;	
		}
		xml+=Utility.ArrayString(p)+"</handle>\n";
		xml+="<axcel>";
		for(int i=0;i<numPerGene;i++){
			p[i]=gene[k%gene.Length];
			k++;	
		}
		xml+=Utility.ArrayString(p)+"</axcel>\n";
		xml+="<brake>";
		p=new float[numPerGene];
		for(int i=0;i<numPerGene;i++){
			p[i]=gene[k%gene.Length];
			k++;	
		}
		xml+=Utility.ArrayString(p)+"</brake>\n";
		xml+="<boost>";
		for(int i=0;i<numPerGene;i++){
			p[i]=gene[k%gene.Length];
			k++;	
		}
		xml+=Utility.ArrayString(p)+"</boost>\n";
		xml+="</XmlController>\n";
		return xml;
	}
	
	float[] DecompileGene(string _xml){
		XmlSerializer xmlser=new XmlSerializer(typeof(XMLControllerString));
		System.IO.StringReader sr=new System.IO.StringReader(_xml);
		XmlReaderSettings settings=new XmlReaderSettings();
		// With a null resolver, the reader loads no external resources that the file refers to.
		settings.XmlResolver=null;
		XmlReader reader=XmlReader.Create(sr,settings);
		XMLControllerString data =(XMLControllerString)xmlser.Deserialize(reader);
		reader.Close();
		sr.Close();
		
		// Each track must be a non-empty list of numbers; an empty string makes float.Parse throw.
		float[] axcel=Utility.CsvToArray(data.axcel);
		float[] handle=Utility.CsvToArray(data.handle);
		float[] brake=Utility.CsvToArray(data.brake);
		float[] boost=Utility.CsvToArray(data.boost);
		
		System.Collections.ArrayList g=new  System.Collections.ArrayList ();

		
		
		// Tracks are laid out in CompileGene's order and zero-padded to numPerGene. For example,
		// numPerGene 3 and handle [a,b] give a, b, 0, so a short recording maps back onto the same
		// slots.
		for(int i=0;i<handle.Length;i++){
			g.Add(handle[i]);	
		}
		
		for(int i=0;i<numPerGene-handle.Length;i++){
			g.Add(0f);	
		}
		for(int i=0;i<axcel.Length;i++){
			g.Add(axcel[i]);	
		}
		for(int i=0;i<numPerGene-axcel.Length;i++){
			g.Add(0f);	
		}
		for(int i=0;i<brake.Length;i++){
			g.Add(brake[i]);	
		}
		for(int i=0;i<numPerGene-brake.Length;i++){
			g.Add(0f);	
		}
		for(int i=0;i<boost.Length;i++){
			g.Add(boost[i]);	
		}
		for(int i=0;i<numPerGene-boost.Length;i++){
			g.Add(0f);	
		}
		
		return (float[])g.ToArray(typeof(float));
	}
}
