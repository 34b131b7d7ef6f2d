/*
 * Serializable holder for the main menu's list of scene names.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public sealed class MainMenuManagerSettings {
        public string[] _Scenes;
}
