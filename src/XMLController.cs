/*
 * Drives a car from value sequences for handle, accel, boost and brake held as XML. Start picks
 * the XML source and hands it to Load, which deserializes it and replaces the four arrays.
 * FixedUpdate then steps through the arrays, one entry every stepFrame frames, each array wrapping
 * on its own length. Output turns the arrays back into the same XML shape.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
/**
 * XMLで操作するコントローラー
 */
[AddComponentMenu("CustomScripts/コントローラー/XML型車両コントローラー")]
public class XMLController:CarController{
	/**
	 * 動作時のフレームカウントのベース
	 */
	protected int cntFrame=0;
	/**
	 * 動作フレームの増分(ハンドルの動作周期もこれで設定できる)
	 */
	public int stepFrame=30;
	
	// 動作ステータス系
	private  string defaultxml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><XmlController><handle>0</handle><axcel>0</axcel><boost>0</boost><brake>0</brake></XmlController>";
	/// <summary>
	/// Empty means the built-in default of single zeros, "filechoose" reads a file whose path is
	/// chosen at runtime, and any other value is taken as a Resources text asset name.
	/// </summary>
	public string rawxml = string.Empty;
	private float[] handleArray = new float[1];
	private float[] axcelArray = new float[1];
	private float[] boostArray = new float[1];
	private float[] brakeArray = new float[1];
	
	public void setHandleArray(float[] h){handleArray=h;}
	public void setAxcelArray(float[] a){axcelArray=a;}
	public void setBoostArray(float[] b){boostArray=b;}
	public void setBrakeArray(float[] b){brakeArray=b;}

	public virtual void  Start (){
		cntFrame=0;		
		if(rawxml == string.Empty)
		{
			rawxml=defaultxml;
		}
		else
		{
			if(rawxml == "filechoose")
			{
				
				rawxml=FileIOUtility.ReadText(FileIOUtility.getReadFilePath());
			}
			else
			{
				rawxml =(Resources.Load(rawxml) as TextAsset).text;
			}
		}
		Load(rawxml);
	}
	
	/**
 	* 位置依存計算は必ずFixedUpdateで行うので
 	* リスポーン直後とかで壊れるかもしれない
 	*/
	void FixedUpdate(){
		// The frame counter only advances while this is true, so the sequence pauses rather than
		// skips.
		if(getControllable()){//遠隔操作の場合無視する
			cntFrame++;
			// With stepFrame 30, frames 1 to 29 give idx 0 and frame 30 gives idx 1; a three-entry
			// array returns to its first entry at frame 90.
			int idx=cntFrame/stepFrame;
			setAxcel(axcelArray[idx%axcelArray.Length]);
			setBrake(brakeArray[idx%brakeArray.Length]);
			setHundle(handleArray[idx%handleArray.Length]);
			base.FixedUpdate();
		}
    }
	/**
	 * XML文字列を返す
	 */
	public string Output(){
		XMLControllerString xcs=new XMLControllerString();
		xcs.handle=Utility.ArrayString(handleArray);
		xcs.axcel=Utility.ArrayString(axcelArray);
		xcs.boost=Utility.ArrayString(boostArray);
		xcs.brake=Utility.ArrayString(brakeArray);
		XmlSerializer xs=new XmlSerializer(typeof(XMLControllerString));
		StringWriter sw=new StringWriter();
		xs.Serialize(sw,xcs);
		string str=sw.ToString();
		sw.Close();
		return str;
	}
	/**
	 * XML文字列を読み込む
	 */
	public void Load(string _xml){
		// Load replaces the arrays outright, so their lengths, and with them the wrap period, come
		// from the XML.
		XmlSerializer xs=new XmlSerializer(typeof(XMLControllerString));
		StringReader sr=new StringReader(_xml);
		XMLControllerString xcs=(XMLControllerString)xs.Deserialize(sr);
		sr.Close();
		setAxcelArray(Utility.CsvToArray(xcs.axcel));
		setHandleArray(Utility.CsvToArray(xcs.handle));
		setBrakeArray(Utility.CsvToArray(xcs.brake));
		setBoostArray(Utility.CsvToArray(xcs.boost));
	}
}
/**
 * クリップ用の文字列表現データ
 */
[XmlRoot("XmlController")]
public class XMLControllerString{//今のところ不変量
	/// <summary>
	/// These element names must match the tags in the default XML, or Load finds no values.
	/// </summary>
	[XmlElement("handle")]
	public string handle{get;set;}
	
	[XmlElement("axcel")]
	public string axcel{get;set;}
	
	[XmlElement("boost")]
	public string boost{get;set;}
	
	[XmlElement("brake")]
	public string brake{get;set;}
}
