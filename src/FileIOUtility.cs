/*
 * Static helpers that write text to a file and read it back; both path getters return the same
 * relative file name.
 */
using UnityEngine;
using System.IO;
using System.Text;


public class FileIOUtility : MonoBehaviour {
	
	private const string ControlFileName = "controls.xml";//記録・学習結果のファイル名

	public static string getSaveFilePath(){
		return ControlFileName;
	}
	
	// save text
	public static void saveText(string path,string text){
		// FileMode.Create replaces any file already at the path.
		FileStream file = new FileStream(path,FileMode.Create,FileAccess.Write);
		StreamWriter writer = new StreamWriter(file,Encoding.GetEncoding("UTF-8"));
		
		writer.WriteLine(text);
		writer.Close();
		
	}
	
	public static string getReadFilePath(){
		return ControlFileName;
	}
	
	//read text
	public static string ReadText(string path){
		FileStream file=new FileStream(path,FileMode.Open,FileAccess.Read);
		
		StreamReader reader=new StreamReader(file);
		string text=string.Empty;
		// Every line read gets a newline added back; an empty file gives an empty string.
		while(!reader.EndOfStream){
			text+=reader.ReadLine();
			text+="\n";
		}
		reader.Close ();
		return text;
	}
}
