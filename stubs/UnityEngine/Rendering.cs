// Stand-in for the Unity engine: Renderer, Material, Shader, Sprite and Texture as plain state
// holders. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private Material mSharedMaterial;
        private Material mInstance;

        public Material sharedMaterial
        {
            get { return mSharedMaterial; }
            set
            {
                mSharedMaterial = value;
                mInstance = null;
            }
        }

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (mInstance == null && mSharedMaterial != null)
                {
                    // Unity names the copy after the shared material with " (Instance)" appended.
                    // This copy keeps the shared material's name unchanged.
                    mInstance = new Material(mSharedMaterial);
                    mSharedMaterial = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>World box: a unit cube at the transform's position, scaled by its lossy scale.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Unity builds this box from the mesh and the full world matrix. Here mesh and
                // rotation are both ignored, so a rotated object still gets an axis-aligned box
                // the size of its scale.
                return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name; the same object for the same name.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            // Unity's Find returns null for a shader it does not know. Here any name, even an
            // unknown one, makes and caches a new shader.
            if (!sShaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                sShaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, Vector4> mVectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Matrix4x4> mMatrices = new Dictionary<string, Matrix4x4>();
        private Dictionary<string, float> mFloats = new Dictionary<string, float>();
        private Dictionary<string, Color> mColors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mVectors = new Dictionary<string, Vector4>(source.mVectors);
            mMatrices = new Dictionary<string, Matrix4x4>(source.mMatrices);
            mFloats = new Dictionary<string, float>(source.mFloats);
            mColors = new Dictionary<string, Color>(source.mColors);
        }

        public Shader shader { get; set; }

        /// <summary>The "_Color" property.</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color value) { mColors[propertyName] = value; }

        public Color GetColor(string propertyName)
        {
            Color c;
            return mColors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetVector(string propertyName, Vector4 value) { mVectors[propertyName] = value; }

        public void SetMatrix(string propertyName, Matrix4x4 value) { mMatrices[propertyName] = value; }
    }

    public sealed class Sprite : Object
    {
    }
}
