// Stand-in for Vectrosity (a line renderer): a plain stand-in. A line keeps what it is given and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous }

    public enum Joins { Weld }

    public enum EndCap { Both }

    public class VectorLine
    {
        static readonly Dictionary<string, EndCap> endCaps = new Dictionary<string, EndCap>();

        public string name;
        public List<Vector3> points3;
        public float lineWidth;
        public LineType lineType;
        public Joins joins;
        public string endCap;
        public Color color = Color.white;

        public VectorLine(string name, List<Vector3> points, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            points3 = points;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
        }

        /// <summary>
        /// Draws nothing here; in Vectrosity this renders the line in the scene.
        /// </summary>
        public void Draw3D()
        {
        }

        public static void SetCamera3D()
        {
        }

        public static void SetEndCap(string name, EndCap capType, params Texture2D[] textures)
        {
            endCaps[name] = capType;
        }

        public static void RemoveEndCap(string name)
        {
            endCaps.Remove(name);
        }

        public static void Destroy(List<VectorLine> lines)
        {
            lines.Clear();
        }
    }
}
