// Stand-in for the Unity engine: meshes, renderers, materials and textures as plain values (nothing is drawn).

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];

        /// <summary>
        /// Empty in this stub, whereas Unity recomputes the mesh's bounding box from its vertices.
        /// </summary>
        public void RecalculateBounds()
        {
        }

        /// <summary>
        /// Also empty here, whereas Unity computes vertex normals from the triangles and vertices.
        /// </summary>
        public void RecalculateNormals()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }
}
