using UnityEngine;
using System.Collections.Generic;

public class ControllRecorder : MonoBehaviour {
	private bool active;
	private int cnt;
	/// <summary>
	/// Sampling interval in FixedUpdate ticks; it must not be zero, since cnt % 0 throws.
	/// </summary>
	public int step=5;
	List<float> axcel=new List<float>();
	List<float> brake=new List<float>();
	List<float> handle=new List<float>();
	List<float> boost=new List<float>();
	public ControllRecorder(){
	}
	
	
	public void setActive(bool a){
		active=a;	
		// A new recording starts with no samples of an earlier one.
		if(a){axcel.Clear();brake.Clear();handle.Clear();boost.Clear();}
	}
	
	public bool getActive(){
		return active;
	}

	public void setCnt(int c){
		cnt=c;
	}
	

	
	void FixedUpdate () {
		if(active){
			
			// With step 5 and cnt starting at 0, samples are taken at ticks 0, 5 and 10, and so
			// on. The four lists grow together and stay the same length.
			if(cnt%step==0){
				axcel.Add(Input.GetAxis("z"));	
				brake.Add(Input.GetAxis("x"));
				handle.Add(Input.GetAxis("Horizontal"));
				boost.Add(Input.GetAxis("c"));
			}
			cnt++;
		}
	}
	
	void OnGUI(){
		if(active){
			int w=Screen.width;
			int h=Screen.height;
			GUI.Box(new  Rect(w-200-20,h-200,200,30),"操作を記録中ですハァ....ハァ.....");	
		}
	}
	
	
	public string Export(){
		string csv="<?xml version=\"1.0\" encoding=\"utf-8\" ?>"+
			"<XmlController>";
		csv+="<handle>";
		csv+=Utility.ArrayString(handle.ToArray());
		csv+="</handle>";
		
		csv+="<axcel>";
		csv+=Utility.ArrayString(axcel.ToArray());
		csv+="</axcel>";

		csv+="<brake>";
		csv+=Utility.ArrayString(brake.ToArray());
		csv+="</brake>";
		
		csv+="<boost>";
		csv+=Utility.ArrayString(boost.ToArray());
		csv+="</boost>";
		
		
		csv+="</XmlController>";
		return csv;
	}
}
