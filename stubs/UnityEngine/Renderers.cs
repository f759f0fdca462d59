// Stand-in for UnityEngine.Renderer, SkinnedMeshRenderer, TrailRenderer and MeshFilter (Unity engine is
// not part of this project): plain holders of the materials and meshes the scripts set and read; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool mEnabled = true;
        Material[] mShared = new Material[0];
        Material[] mInstances;

        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

        public Material sharedMaterial
        {
            get { return mShared.Length > 0 ? mShared[0] : null; }
            set { mShared = new Material[] { value }; mInstances = null; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mShared.Clone(); }
            set { mShared = value == null ? new Material[0] : (Material[])value.Clone(); mInstances = null; }
        }

        // This renderer's own copy of its first material, made on first use (as Unity does).
        public Material material
        {
            get
            {
                if (mShared.Length == 0 || mShared[0] == null) mShared = new Material[] { new Material() };
                if (mInstances == null) mInstances = new Material[mShared.Length];
                if (mInstances[0] == null)
                {
                    mInstances[0] = mShared[0].Copy();
                    mShared[0] = mInstances[0];
                }
                return mInstances[0];
            }
            set { sharedMaterial = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        Mesh mShared;
        bool mOwn;

        public Mesh sharedMesh { get { return mShared; } set { mShared = value; mOwn = false; } }

        // This filter's own copy of its mesh, made on first use.
        public Mesh mesh
        {
            get
            {
                if (!mOwn)
                {
                    Mesh copy = new Mesh();
                    if (mShared != null)
                    {
                        copy.name = mShared.name;
                        copy.vertices = mShared.vertices; copy.normals = mShared.normals; copy.tangents = mShared.tangents;
                        copy.uv = mShared.uv; copy.uv2 = mShared.uv2; copy.triangles = mShared.triangles;
                    }
                    mShared = copy;
                    mOwn = true;
                }
                return mShared;
            }
            set { mShared = value; mOwn = true; }
        }
    }
}
