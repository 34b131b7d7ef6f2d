/*
 * Serializable settings that the main menu passes into the player base scene.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public sealed class PlayerBaseSceneManagerSettings {
	public string LoadSlotName;
	public GameRootManagerViewModel GameRoot;

	public string[] _Scenes;
}
