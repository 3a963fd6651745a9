/*
 * Scores an XML-driven run: a checkpoint bitmask records which road segments were passed, and
 * fitness sums the reward for each newly reached one.
 */
using UnityEngine;
using System.Xml.Serialization;
/**
 * 検査用のXMLコントローラー
 * クローン的なものは作らないので，特化させる
 */
[AddComponentMenu("AI作成/評価用XML型コントローラ")]
public class XMLControllerFunction:XMLController {
	// 評価項目
	public int checkpoint=0;// 道を通ればビットを立てる
	public float fitness=0;// 最終目標はこっち
	private bool goalflag=false;
	public int getCheckedPoint(){return checkpoint;}
	public void addCheckedPoint(int b){checkpoint|=b;}
	public float getFitness(){return fitness;}
	public void setFitness(float f){fitness=f;}
	public bool isGoal(){return goalflag;}
	public void setGoal(bool g){goalflag=g;}
	
	// 報酬付け判断
	public void Check(int mask,float value){
		// With checkpoint 0b0101, mask 0b0010 adds its value, while mask 0b0100 is skipped.
		if((checkpoint & mask)==0){
			addCheckedPoint(mask);
			fitness+=value;
		}
	}
	/// <summary>
	/// Only the counter is reset; no XML is loaded here.
	/// </summary>
	public override void Start (){
		cntFrame=0;
	}
}
