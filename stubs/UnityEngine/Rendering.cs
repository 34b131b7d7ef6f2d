// Stand-in for UnityEngine's rendering types (Camera, Light, renderers, Material, Mesh, Sprite, ParticleSystem, AnimationCurve): held values, nothing drawn.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>None: no camera is tagged "MainCamera" (tags come from the editor's scenes).</summary>
        public static Camera main => null;
        public int cullingMask { get; set; } = -1;
        public bool hdr { get; set; }
        public Ray ScreenPointToRay(Vector3 position) => default;
    }

    public enum LightType { Directional, Point }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public LightType type { get; set; } = LightType.Point;
    }

    public class Material : Object
    {
        public void SetColor(string propertyName, Color value) { }
    }

    public sealed class Sprite : Object { }

    public sealed class Mesh : Object
    {
        /// <summary>A placeholder mesh is a single point at the origin.</summary>
        public Vector3[] vertices { get; set; } = { Vector3.zero };
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial { get; set; }
        public Material material { get => sharedMaterial ??= new Material(); set => sharedMaterial = value; }
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }
    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    public sealed class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
    }

    [Serializable]
    public sealed class AnimationCurve
    {
        /// <summary>A curve with no keys (none are ever set without the editor) evaluates to 0.</summary>
        public float Evaluate(float time) => 0f;
    }
}

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeUsage { Simple }
}
