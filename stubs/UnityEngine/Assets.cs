// Stand-in for Unity's asset types UnityEngine.TextAsset, Texture, Texture2D, RenderTexture, Material, Shader,
// AudioClip, Font, Mesh and AnimationClip (Unity engine is not part of this project): a TextAsset holds a file's text
// and bytes; the others are plain holders of the values set on them (art itself is not held: blank placeholders).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] mBytes;
        string mText;

        internal TextAsset(string file, string name)
        {
            mBytes = File.ReadAllBytes(file);
            objName = name;
        }

        public byte[] bytes { get { return mBytes; } }

        public string text
        {
            get
            {
                if (mText == null)
                    using (StreamReader r = new StreamReader(new MemoryStream(mBytes), Encoding.UTF8, true))
                        mText = r.ReadToEnd();
                return mText;
            }
        }
    }

    public class Texture : Object
    {
        internal int mWidth, mHeight;

        internal Texture() { }

        public int width { get { return mWidth; } }
        public int height { get { return mHeight; } }

        // The size from a PNG file's header (other formats stay 0x0).
        internal void ReadSize(string file)
        {
            byte[] head = new byte[24];
            using (FileStream fs = File.OpenRead(file))
                if (fs.Read(head, 0, 24) < 24) return;
            if (head[1] != 'P' || head[2] != 'N' || head[3] != 'G') return;
            mWidth = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
            mHeight = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
        }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public class RenderTexture : Texture
    {
        internal int mDepth;

        public RenderTexture(int width, int height, int depth)
        {
            mWidth = width;
            mHeight = height;
            mDepth = depth;
        }
    }

    public class Shader : Object
    {
        internal Shader() { }

        // Shaders are not compiled here: a shader object of that name.
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.objName = name ?? "";
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();

        internal Material() { }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }

        internal Material Copy()
        {
            Material m = new Material();
            m.objName = objName;
            m.shader = shader;
            m.renderQueue = renderQueue;
            foreach (KeyValuePair<string, Color> kv in mColors) m.mColors[kv.Key] = kv.Value;
            return m;
        }

        public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }

        public Color GetColor(string propertyName)
        {
            Color c;
            return mColors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }

        // No sound data is held: blank clips last no time.
        internal float length { get { return 0f; } }
    }

    public class Font : Object
    {
        internal Font() { }
    }

    public class AnimationClip : Object
    {
        internal AnimationClip() { }

        // No animation data is held: blank clips last no time.
        public float length { get { return 0f; } }
    }

    public class Mesh : Object
    {
        public Mesh() { }

        // As Unity's, a mesh without data answers empty arrays.
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount { get { return vertices == null ? 0 : vertices.Length; } }

        // A mesh asset's vertices from its file, in the Wavefront .obj text format ("v x y z" lines).
        internal void ReadObj(string file)
        {
            List<Vector3> v = new List<Vector3>();
            foreach (string line in System.IO.File.ReadAllLines(file))
            {
                string[] p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 4 && p[0] == "v")
                    v.Add(new Vector3(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture), float.Parse(p[3], CultureInfo.InvariantCulture)));
            }
            vertices = v.ToArray();
        }
    }
}
