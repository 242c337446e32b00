// Stand-in for the Vectrosity plug-in (lines drawn on screen): a line that holds its points, width,
// kind, layer and whether it shows. Nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        private readonly string name;
        private readonly Material material;
        private readonly float width;
        private readonly LineType lineType;
        private readonly Joins joins;
        private Vector3[] points;

        public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            this.points = points;
            this.material = material;
            this.width = width;
            this.lineType = lineType;
            this.joins = joins;
            active = true;
        }

        public int layer { get; set; }

        public bool active { get; set; }

        /// <summary>The line now runs through these points.</summary>
        public void Resize(Vector3[] points)
        {
            this.points = points;
        }

        public void Draw3D()
        {
        }

        public static void Destroy(ref VectorLine line)
        {
            line = null;
        }
    }

    public enum LineType
    {
        Continuous
    }

    public enum Joins
    {
        Weld
    }
}
