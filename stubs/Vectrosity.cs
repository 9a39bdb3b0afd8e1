// Stand-in for the Vectrosity line add-on.
// A line keeps its points, widths and colours and measures itself for real; drawing draws nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Points }
    public enum Joins { Fill, Weld, None }
    public enum EndCap { Mirror }

    public class RefInt
    {
        public int i;
        public RefInt(int value) { i = value; }
    }

    public class VectorLine
    {
        static readonly Dictionary<string, EndCap> endCaps = new Dictionary<string, EndCap>();
        static Canvas canvas2D, canvasFor3D;

        public List<Vector3> points3;
        public bool continuousTexture, smoothWidth, smoothColor;
        public string endCap;
        public Color color = Color.white;
        readonly string name;
        readonly Material material;
        readonly float lineWidth;
        float[] widths, distances;
        Color[] colors;

        static VectorLine() { Engine.Resetting += endCaps.Clear; }

        public VectorLine(bool usePoints, string name, Vector2[] points, Material material, float width)
            : this(name, points.Select(p => (Vector3)p).ToList(), material, width, LineType.Points, Joins.None) { }
        public VectorLine(bool usePoints, string name, List<Vector2> points, Material material, float width)
            : this(name, points.Select(p => (Vector3)p).ToList(), material, width, LineType.Points, Joins.None) { }
        public VectorLine(bool usePoints, string name, Vector3[] points, Material material, float width)
            : this(name, points.ToList(), material, width, LineType.Points, Joins.None) { }
        public VectorLine(bool usePoints, string name, List<Vector3> points, Material material, float width)
            : this(name, points, material, width, LineType.Points, Joins.None) { }
        public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
            : this(name, points.ToList(), material, width, lineType, joins) { }

        /// <summary>Its points are a copy: the callers clear and refill points3 apart from the list they passed.</summary>
        public VectorLine(string name, List<Vector3> points, Material material, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            points3 = new List<Vector3>(points);
            this.material = material;
            lineWidth = width;
        }

        public static Canvas canvas { get { return Canvas(ref canvas2D, "VectorCanvas"); } }
        public static Canvas canvas3D { get { return Canvas(ref canvasFor3D, "VectorCanvas3D"); } }

        static Canvas Canvas(ref Canvas field, string name)
        {
            if (field == null) field = new GameObject(name).AddComponent<Canvas>();
            return field;
        }

        /// <summary>
        /// Material and texture are ignored and only the cap type is kept per name; Vectrosity uses
        /// them to build the drawn caps.
        /// </summary>
        public static void SetEndCap(string name, EndCap capType, Material material, Texture2D texture) { endCaps[name] = capType; }
        /// <summary>
        /// This only clears the caller's reference, whereas Vectrosity's Destroy also destroys the
        /// line's drawn object.
        /// </summary>
        public static void Destroy(ref VectorLine line) { line = null; }

        /// <summary>
        /// Widths and colours are only stored and nothing here reads them, whereas Vectrosity
        /// applies them to the drawn segments.
        /// </summary>
        public void SetWidths(float[] lineWidths) { widths = lineWidths; }
        public void SetColors(Color[] lineColors) { colors = lineColors; }
        public void Draw3D() { }

        public void SetDistances()
        {
            distances = new float[points3.Count];
            for (int i = 1; i < points3.Count; i++) distances[i] = distances[i - 1] + Vector3.Distance(points3[i - 1], points3[i]);
        }

        public float GetLength()
        {
            if (distances == null || distances.Length != points3.Count) SetDistances();
            return distances.Length == 0 ? 0 : distances[distances.Length - 1];
        }

        /// <summary>The point at a distance along the line, from its first point.</summary>
        public Vector3 GetPoint3D(float distance)
        {
            float length = GetLength();
            if (points3.Count < 2) return points3.Count == 1 ? points3[0] : Vector3.zero;
            distance = Mathf.Clamp(distance, 0, length);
            int i = 1;
            while (i < points3.Count - 1 && distances[i] < distance) i++;
            float span = distances[i] - distances[i - 1];
            return Vector3.Lerp(points3[i - 1], points3[i], span > 0 ? (distance - distances[i - 1]) / span : 0);
        }
    }

    public static class VectorManager
    {
        static readonly List<VectorLine> lines = new List<VectorLine>();

        static VectorManager() { Engine.Resetting += lines.Clear; }

        public static void VisibilitySetup(Transform thisTransform, VectorLine line, out RefInt objectNumber)
        {
            lines.Add(line);
            objectNumber = new RefInt(lines.Count - 1);
        }

        public static void DrawArrayLine2(int i) { lines[i]?.Draw3D(); }
        public static void VisibilityRemove(int i) { lines[i] = null; }
    }
}
