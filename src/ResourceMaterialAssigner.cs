/*
 * Loads a quality-dependent material from Resources on enable, shares it across all Renderers, and
 * clears it from them on disable.
 */
using UnityEngine;

public class ResourceMaterialAssigner : MonoBehaviour
{    
    public string MaterialFolder;
    public string ResourceName;

    private MeshRenderer _renderer;

    public MeshRenderer[] Renderers;

    // Use this for initialization
    void Awake ()
    {
        var reflectionObject = GameObject.Find( "/MainReflectionProbe" );
    }

    private string GetMaterialPath()
    {
        // Example: folder "Mats" and name "Hull" give "Mats/_STHull" at high quality and
        // "Mats/Hull" otherwise.
        if( QualitySettings.GetQualityLevel() >= Consts.ADVANCED_TEXTURES_QUALITY_LEVEL )
            return MaterialFolder + "/_ST" + ResourceName;

        return MaterialFolder + "/" + ResourceName;
    }

    void OnEnable ()
    {
        // The as cast leaves material null when nothing at the path loads as a Material.
        var material = Resources.Load( GetMaterialPath(), typeof( Material ) ) as Material;

        Renderers.ForEach( x =>
        {
            x.sharedMaterial = material;

            // At high quality, each renderer's reflection probe usage is also set to Simple.
            if( QualitySettings.GetQualityLevel() >= Consts.ADVANCED_TEXTURES_QUALITY_LEVEL )
                x.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Simple;
        } );
    }

    void OnDisable()
    {
        Renderers.ForEach( x => x.sharedMaterial = null );
    }
}
