/*
 * Starts a FlurryAndroid session when the surviving instance starts and ends it when the
 * application quits, while Awake keeps only the first instance alive across scene loads.
 */
using UnityEngine;

[System.Serializable]
public class FlurryController : MonoBehaviour {

	[System.NonSerialized]
	public static bool created = false;

	public FlurryController()
	{
	}

	static FlurryController()
	{
	}

	public virtual void Awake()
	{
    		// The static created flag is set by the first instance and never cleared in this
    		// class, so every later copy destroys its own GameObject.
    		if (!created)
    		{
        		DontDestroyOnLoad(gameObject);
        		created = true;
    		}
    		else Destroy(gameObject);
	}

	public virtual void Start()
	{
		FlurryStartSession();
	}

	public virtual void FlurryStartSession()
	{
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	}

	public virtual void OnApplicationQuit()
	{
		FlurryEndSession();
	}

	public virtual void FlurryEndSession()
	{
		FlurryAndroid.onEndSession();
	}
}
