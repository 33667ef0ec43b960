// Stand-in for the Unity engine (UnityEngine): renderers, materials and sprites (they hold their state and draw nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    /// <summary>A blank placeholder: Sprite.Create("name").</summary>
    public class Sprite : Object
    {
        public static Sprite Create(string name)
        {
            return new Sprite { name = name };
        }
    }

    public class Renderer : Behaviour
    {
        Material m_material;
        public string sortingLayerName = "Default";

        public Material material
        {
            // Unity copies the shared material here; this stub instead makes a new white Material
            // named like the object.
            get { return m_material ??= new Material { name = name }; }
            set { m_material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }
}
