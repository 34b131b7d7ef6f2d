/*
 * Serializable settings that a battle scene reads for its starting game root.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public sealed class BattleSceneManagerSettings {
	public string LoadSlotName;
	public GameRootManagerViewModel GameRoot;

	public string[] _Scenes;
}
