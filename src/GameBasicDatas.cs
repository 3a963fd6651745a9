/*
 * Keeps string pairs in a Hashtable and converts them to and from flat XML: getXML writes each
 * pair as a data element under savedata, and Read merges data elements back in.
 */
using System.Xml;
using System.Text;
using System.Collections;
using System.Security;

public class GameBasicDatas
{
	private Hashtable table;
	
	public GameBasicDatas ()
	{
		this.table = new Hashtable();
	}
	
	public string getXML(){
		StringBuilder sb = new StringBuilder();
		//宣言文
		sb.AppendLine("<?xml version=\"1.0\" ?>");
		//ルートタグスタート
		sb.AppendLine("<savedata>");

		//ハッシュテーブルの中身をテキストのセーブデータ化
		foreach(DictionaryEntry data in this.table){
			// SecurityElement.Escape turns quotes, ampersands and angle brackets into entities so
			// a value can't break the attribute; Hashtable order isn't defined, so element order
			// may vary.
			sb.AppendLine("<data name=\""+SecurityElement.Escape(data.Key as string)+"\" value=\""+SecurityElement.Escape(data.Value as string)+"\"/>");//ノードを書き出し
		}

		//ルートタグエンド
		sb.AppendLine("</savedata>");
		return sb.ToString();
	}
	
	
	//ファイルから読み込み
	public void Read(string _xml){
		XmlDocument doc = new XmlDocument();
		// With no resolver, external references in the loaded text aren't fetched.
		doc.XmlResolver = null;
		doc.LoadXml(_xml);
		XmlNodeList tags=doc.GetElementsByTagName("data");
		for(int i=0;i<tags.Count;i++){
			XmlElement node = (XmlElement)tags.Item(i);
			// A name already present is overwritten, so a name repeated in the XML keeps its last
			// value.
			if(!this.table.ContainsKey(node.GetAttribute("name"))){
				this.table.Add(node.GetAttribute("name"),node.GetAttribute("value"));
			}else{
				this.table[node.GetAttribute("name")] = node.GetAttribute("value");
			}
		}
	}
	
	public string Get(string _key){
		if(this.table.ContainsKey(_key))
			return (string)this.table[_key];
		// An absent key gives null, which callers treat as an unset flag.
		return null;
	}
	
	public string Set(string _key,string _value){
		if(this.table.ContainsKey(_key)){
			this.table[_key]=_value;
		}else{
			this.table.Add(_key,_value);
		}
		return _value;
	}
}
