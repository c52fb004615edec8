// Stand-in for the engine's renderers, materials, sprites and textures: they only hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteMaskInteraction { None, VisibleOutsideMask = 2 }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Renderer owner;

        /// <summary>
        /// Unity's Material has no parameterless constructor and needs a Shader or a source
        /// material; here this gives a white material with no floats.
        /// </summary>
        public Material() { }

        public Material(Material source)
        {
            if (source == null)
            {
                return;
            }
            name = source.name;
            color = source.color;
            foreach (KeyValuePair<string, float> pair in source.floats)
            {
                floats[pair.Key] = pair.Value;
            }
        }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0f; }
    }

    public class Renderer : Component
    {
        private Material instance;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>Like the engine, gives this renderer its own copy on first read, also in a clone.</summary>
        public Material material
        {
            get
            {
                if (instance == null || instance.owner != this)
                {
                    instance = new Material(instance) { owner = this };
                }
                return instance;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public Vector2 size { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPositions(Vector3[] newPositions)
        {
            System.Array.Copy(newPositions, positions, System.Math.Min(newPositions.Length, positions.Length));
        }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }
}
