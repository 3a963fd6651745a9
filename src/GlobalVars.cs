/*
 * Process-wide flag store: createInstance builds one GameBasicDatas on first call, records the
 * loaded scene name under "scene", and returns that same object afterwards. Save writes the flags
 * as UTF-8 XML to a fixed relative file; Load merges that file back in.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System.Security;

public class GlobalVars{

	private const string SaveFileName = "savedata.sav";//セーブデータの名前
	private static GlobalVars vars;

	private GameBasicDatas datas;

	public static GUISkin skin;

	private GlobalVars(){}

	 //文字コードを指定する
    private System.Text.Encoding EncodingName = System.Text.Encoding.UTF8;//デフォルトはUTF-8

	public static GlobalVars createInstance(){
		if(vars==null){
			vars = new GlobalVars();
			vars.datas = new GameBasicDatas();
			//現在のシーン名を記録しておく
			vars.SetData("scene",Application.loadedLevelName);	
		}
		return vars;
	}

	//フラグを得る・設定する
	public string GetData(string _key){
		return this.datas.Get(_key);
	}
	
	public string SetData(string _key,string _value){
		return this.datas.Set(_key,_value);
	}

	//現在のフラグをセーブする
	public void Save(){
		// append is false, so each save replaces the whole file.
		using (StreamWriter sw = new StreamWriter(SaveFileName, false, EncodingName)){
            sw.WriteLine(datas.getXML());
            sw.Close();//ストリームライターのクローズ
        }
	}

	//セーブデータをロードする
	public void Load(){
        // Without a file nothing changes; otherwise flags set since start but absent from the file
        // survive the merge.
        if (File.Exists(SaveFileName)){
            using(StreamReader sr = new StreamReader(SaveFileName, EncodingName)){//文字コードを指定
                string str = sr.ReadToEnd();//ファイルを最後まで読む
                
               	datas.Read(str);//実際には、この中にある文字列をdatasに読み込む
                
				//読み込み終了のため、ストリームリーダーのクローズ
                sr.Close();
            }        
        }

	}

}
