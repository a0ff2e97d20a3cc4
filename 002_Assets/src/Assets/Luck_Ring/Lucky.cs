/*
 * Records a GemCompound and slot position through Init, which must run before any click;
 * Lucky_Click then passes that position to the compound's ShowLuck.
 */
using UnityEngine;

public class Lucky : MonoBehaviour {

	public UITexture texture;
	public UIButtonMessage bm;
	public BoxCollider boxCollider;
	public UIDragPanelContents dpc;
	public int currentPos;
	public int pos;
	public int id;
	public int luck;
	GemCompound comp;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Init (GemCompound gem,int position) {
		comp = gem;
		currentPos = position;
	
	}
	void Lucky_Click () {
		comp.ShowLuck (currentPos);
	
	}
}
