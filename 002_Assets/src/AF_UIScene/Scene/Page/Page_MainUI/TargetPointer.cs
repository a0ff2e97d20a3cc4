/*
 * Alternates the pointer sprite between "guang_1" and "guang_2" each time more than 0.3 seconds of
 * scaled time pass.
 */
using UnityEngine;

public class TargetPointer : MonoBehaviour
{

    public UISprite _TargetPointer;
    private int PointerSprStatus = 0;

    private float _time = 0;
    void Update()
    {
        _time += Time.deltaTime;

        if (_time > 0.3f)
        {
            // Zeroing rather than subtracting drops any overshoot past 0.3.
            _time = 0;
            if (PointerSprStatus == 0)
            {
                PointerSprStatus = 1;
                _TargetPointer.spriteName = "guang_2";
            }
            else if (PointerSprStatus == 1)
            {
                PointerSprStatus = 0;
                _TargetPointer.spriteName = "guang_1";
            }
        }
    }
}
