// Stand-in for Vectrosity's VectorLine: keeps the points, colour, width and state of a 3D line and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum Joins { Weld }

    public class VectorLine
    {
        public Vector3[] points3;
        public Color color;
        public bool active = true;
        public float lineWidth = 1f;
        public int layer;
        public Joins joins;

        public static VectorLine SetLine3D(Color color, params Vector3[] points) { return new VectorLine { color = color, points3 = points }; }

        public static void SetCamera3D(Camera camera) { }

        public static void Destroy(List<VectorLine> lines) { foreach (var line in lines) if (line != null) line.active = false; }

        /// <summary>Also clears the caller's reference.</summary>
        public static void Destroy(ref VectorLine line)
        {
            if (line != null) line.active = false;
            line = null;
        }

        public void SetColor(Color c) { color = c; }
        public void SetWidth(float width) { lineWidth = width; }
        public void Draw3D() { }
        public void Draw3DAuto() { }

        /// <summary>Puts segments + 1 points (the last closing the ring) on a circle around origin, in the plane normal to up.</summary>
        public void MakeCircle(Vector3 origin, Vector3 up, float radius, int segments)
        {
            var n = up.normalized;
            var x = Cross(Mathf.Abs(n.y) < 0.9f ? Vector3.up : new Vector3(1f, 0f, 0f), n).normalized;
            var z = Cross(n, x);
            for (var i = 0; i <= segments && i < points3.Length; i++)
            {
                var a = 2f * Mathf.PI * i / segments;
                points3[i] = origin + (x * System.MathF.Cos(a) + z * System.MathF.Sin(a)) * radius;
            }
        }

        static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    }
}
