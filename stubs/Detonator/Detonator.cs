// Stand-in for Detonator, the explosion effect add-on: it keeps its settings and prints one line
// for each explosion.
using UnityEngine;

public class Detonator : MonoBehaviour {
	public bool explodeOnStart = true;
	public float size = 10;
	public float duration = 3;
	public bool useWorldSpace = true;

	public void Explode(){
		print("explosion: " + name + " at " + transform.position + " size " + size);
	}
}
