/*
 * Scene singleton that holds the galaxy, stellar and fleet cameras for other code to reach through
 * Instance.
 */
using UnityEngine;

public class TravelCamerasHolder : SceneSingleton<TravelCamerasHolder>
{
	// Use this for initialization
	void Awake ()
    {
        // Instance returns this object only after this Awake has stored it.
        mInstance = this;
	}

    public static TravelCamerasHolder Instance
    {
        get
        {
            return (TravelCamerasHolder)mInstance;
        }
    }

    public Camera Galaxy;
    public Camera Stellar;
    public Camera Fleet;
}
