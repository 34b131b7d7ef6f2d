/*
 * Serializable settings that the battle scene and the main menu pass into a travel scene.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public sealed class TravelSceneManagerSettings {
	public GameRootManagerViewModel GameRoot;
	public string LoadSlotName;
    public bool GenerateMapForQuest;
    public string[] _Scenes;
}
