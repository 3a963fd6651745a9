using UnityEngine;

[AddComponentMenu("イベント/イベント/画像の表示")]
public class ShowPicture : GameEvent {

	public int id;
	public Texture2D picture;
	public Rect area;

	private bool appear = false;

	public ShowPicture(){}

	/// <summary>
	/// Shows the picture until a DisablePicture on this object sends "disable" with the same id.
	/// </summary>
	public override void Execute(){
		this.appear = true;
	}

	void OnGUI(){
		if(this.appear){
			GUI.DrawTexture(this.area, this.picture);
		}
	}

	public void disable(int _id){
		if(_id == this.id){
			this.appear = false;
		}
	}
}
