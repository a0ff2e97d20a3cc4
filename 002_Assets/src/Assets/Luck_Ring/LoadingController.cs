/*
 * While texture has no main texture, shows loading and turns it 25 degrees about z each time 0.04
 * s or more have passed; hides it once a texture is set.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour {

	public UITexture texture;
	public GameObject loading;
	float LoadingTime = 0;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(loading != null){
			if(texture.mainTexture == null){
				LoadingTime += Time.deltaTime;
				if(LoadingTime >= 0.04f){
					if(!loading.activeSelf){
						loading.SetActive(true);
					}
					LoadingTime = 0;
					loading.transform.Rotate(new Vector3(0,0,25));
				}
				
			}else{
				if(loading.activeSelf){
					loading.SetActive(false);
				}
			}
		}
	
	}
}
