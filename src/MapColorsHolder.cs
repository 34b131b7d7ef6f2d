/*
 * A scene singleton holding the planet orbit colour and map marker prefabs. Awake stores this
 * object as the shared instance that Instance casts back.
 */
using UnityEngine;

public class MapColorsHolder : SceneSingleton<MapColorsHolder>
{
    public static MapColorsHolder Instance
    {
        get { return mInstance as MapColorsHolder; }
    }
    
    public Color planetOrbitColor;

    public GameObject uiMapMarker;
    public GameObject uiPlayerMarker;


    void Awake()
    {
        mInstance = this;
    }
}
