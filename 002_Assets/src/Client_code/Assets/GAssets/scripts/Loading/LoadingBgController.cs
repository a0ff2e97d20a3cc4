using UnityEngine;

public class LoadingBgController : MonoBehaviour {
  public Texture bg1;
  public Texture bg2;
  // Use this for initialization
  void Start () {
     
  }
	
	// Update is called once per frame
  void Update()
  {
    
  }
}
