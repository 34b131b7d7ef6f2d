// Stand-in for Vectrosity's VectorLine: keeps the points, colour, width and state of a 3D line; draws nothing and lays out no circle.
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

        public static void Destroy(List<VectorLine> lines) { foreach (var line in lines) line.active = false; }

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
        public void MakeCircle(Vector3 origin, Vector3 up, float radius, int segments) { }
    }
}
