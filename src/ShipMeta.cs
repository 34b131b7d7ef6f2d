/*
 * Picks a colour skin material by index and puts it on the ship's MeshRenderer, applying white on
 * Awake when asked to, and clears the material on despawn.
 */
using UnityEngine;

public class ShipMeta : MonoBehaviour {
	public Sprite ShipSmallIcon;
	public string Name;
	private MeshRenderer _meshRenderer;
	private Material _whiteMaterial;

	public bool AutoApplyWhite;


	public void Awake(){
		_meshRenderer = GetComponent<MeshRenderer> ();

		if(AutoApplyWhite){
			ApplySkin(0);
		}
	}


	/// <summary>
	/// Indices 0 to 4 map to colour names, and any other index leaves the name empty. At higher
	/// quality levels an _ST prefix is added and simple reflection probes are turned on. A failed
	/// Resources load assigns null.
	/// </summary>
	public void ApplySkin(int skin){
		// white 0, blue 1, yellow 2, red 3, green 4
		string skinName = string.Empty;

		switch (skin) 
		{
		case 0:
			skinName = "White";
			break;
		case 1:
			skinName = "Blue";
			break;
		case 2:
			skinName = "Yellow";
			break;
		case 3:
			skinName = "Red";
			break;
		case 4:
			skinName = "Green";
			break;
		}

		MeshRenderer mr = GetComponent<MeshRenderer> ();
		if (QualitySettings.GetQualityLevel () >= Consts.ADVANCED_TEXTURES_QUALITY_LEVEL) {
			skinName = "_ST" + skinName;
			mr.reflectionProbeUsage =UnityEngine.Rendering.ReflectionProbeUsage.Simple;
		}

		Material skin2apply = Resources.Load ("Materials/Ships/" + Name + "/" + skinName, typeof(Material)) as Material;
		mr.sharedMaterial = skin2apply;
	}


	void OnDespawned() {
		_meshRenderer.sharedMaterial = null;
	}
}
