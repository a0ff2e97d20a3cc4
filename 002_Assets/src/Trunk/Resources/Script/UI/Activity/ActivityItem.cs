/*
 * Activity button whose sign, animation and ring children are switched on and off together. While
 * the ring is shown it spins, and a click calls a named method on a target object.
 */
using UnityEngine;

public class ActivityItem : MonoBehaviour
{
    public int ActivityID;
	public GameObject Sign;
    public GameObject Movies;
    public GameObject Ring;
	private float LoadingTime;

    public GameObject Target;
    public string FunctionName;

    void Start()
    {
    }

	public void Init( )
    {
		Sign.SetActive( false );
        Movies.SetActive(false);
        Ring.SetActive(false);
    }

	public void ActiveStat( bool StartActive )
    {
		Sign.SetActive( StartActive );
        Movies.SetActive(StartActive);
        Ring.SetActive(StartActive);
    }

	void Update( )
	{
		if( Ring.activeSelf )
		{
			LoadingTime += Time.deltaTime;
			// Each step turns the ring 25 degrees once at least 0.04 s has built up.
			if( LoadingTime >= 0.04f )
			{
				LoadingTime = 0;
				Ring.transform.Rotate(new Vector3(0f, 0f, 25f));
			}
		}
	}

    void OnClick()
    {
        // An id of 0 means the target method is called without an argument.
        if (ActivityID != 0)
        {
            Target.SendMessage(FunctionName, ActivityID);
        }
        else
        {
            Target.SendMessage(FunctionName);
        }
    }
}
