/*
 * Fades Bg linearly over _Time seconds, then destroys itself. With the defaults, cutAlpha is 0.02,
 * so alpha equals 1 minus elapsed/5.
 */
using UnityEngine;

public class TransactionWaitAnim : MonoBehaviour {
    public UISprite Bg;
    float O_Time;
    public float _Time = 5;
    float u_Time = 0.1f;
    float cutAlpha;

    void Start()
    {
        cutAlpha = (100f / (_Time / u_Time)) / 100f;
    }

	void Update () {
        O_Time += Time.deltaTime;
        Bg.alpha = (1f - O_Time / u_Time * cutAlpha);
        if (Bg.alpha <= 0) {
            Object.Destroy(gameObject);
        }
	}
}
