/*
 * In Awake, swaps the mesh renderer's material for MaterialToAssign once quality reaches
 * Consts.ADVANCED_TEXTURES_QUALITY_LEVEL; below that level the existing material stays.
 */
using UnityEngine;

public class QualityMaterialAssigner : MonoBehaviour
{    
    public Material MaterialToAssign;
    
    // Use this for initialization
    void Awake()
    {
        var qualityLevel = QualitySettings.GetQualityLevel();

        if(qualityLevel >= Consts.ADVANCED_TEXTURES_QUALITY_LEVEL)
            GetComponent<MeshRenderer>().material = MaterialToAssign;
    }
}
