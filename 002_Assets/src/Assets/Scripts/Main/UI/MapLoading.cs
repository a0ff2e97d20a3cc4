/*
 * Cycles a loading sprite through three numbered frames every 0.7 seconds, over a collider twice
 * the screen size.
 */
using UnityEngine;

public class MapLoading : MonoBehaviour {
    public UISprite loading;

    private float _time;

    private int _num = 1;
    public BoxCollider box;

    void Start()
    {
        box.size = new Vector3(Screen.width * 2, Screen.height * 2, 1);
    }
	// Update is called once per frame
	void Update () {
        _time += Time.deltaTime;
	    if (_time >0.7f)
	    {
	        _time = 0;
	        _num++;
	        // After 3 the counter wraps to 1, so frames go 2, 3, 1, 2.
	        _num = _num > 3 ? 1 : _num;
            loading.spriteName = "jiazai" + _num;
	    }
	}

}
