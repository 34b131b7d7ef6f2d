// Stand-in for SE Natural Bloom's demo globals: the main cube whose glow colour other demo objects follow.
using UnityEngine;

public class SENBDLMainCube { public Color glowColor = Color.white; }

public static class SENBDLGlobal { public static SENBDLMainCube mainCube = new SENBDLMainCube(); }
