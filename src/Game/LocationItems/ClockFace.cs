using UnityEngine;

namespace Game.LocationItems
{
    /// <summary>
    /// Draws the clock face as a pie in the face's plane: FillAmount 0 is empty and 1 a full
    /// circle, starting at 12 o'clock and turning clockwise.
    /// </summary>
    public class ClockFace : MonoBehaviour
    {
        private const int FullCircleSegments = 60;

        private Mesh mesh;

        public Material Material
        {
            set { FaceRenderer.material = value; }
        }

        public float FillAmount
        {
            set { BuildMesh(Mathf.Clamp01(value)); }
        }

        private MeshRenderer FaceRenderer
        {
            get
            {
                MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
                return meshRenderer != null ? meshRenderer : gameObject.AddComponent<MeshRenderer>();
            }
        }

        /// <summary>
        /// A fan of triangles around the centre of a unit-diameter disc, one per segment.
        /// </summary>
        private void BuildMesh(float fillAmount)
        {
            if (mesh == null)
            {
                MeshFilter meshFilter = GetComponent<MeshFilter>();
                if (meshFilter == null)
                    meshFilter = gameObject.AddComponent<MeshFilter>();
                mesh = new Mesh();
                meshFilter.mesh = mesh;
            }

            int segments = Mathf.CeilToInt(fillAmount * FullCircleSegments);
            var vertices = new Vector3[segments + 2];
            var triangles = new int[segments * 3];
            for (int i = 0; i <= segments; i++)
            {
                float angle = Mathf.Min(i, fillAmount * FullCircleSegments) / FullCircleSegments * 2 * Mathf.PI;
                vertices[i + 1] = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * 0.5f;
                if (i < segments)
                {
                    triangles[i * 3] = 0;
                    triangles[i * 3 + 1] = i + 1;
                    triangles[i * 3 + 2] = i + 2;
                }
            }
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.triangles = triangles;
        }
    }
}
