// Stand-in for UnityEngine.AssetBundle and UnityEngine.AssetBundleCreateRequest (Unity engine is not part of this
// project): Unity's bundle format is not read here; a bundle holds one asset named after its source, and that asset is
// a blank placeholder object (art is not held), as Resources gives for a prefab the project does not hold.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string mAssetName;
        GameObject mAsset;

        internal AssetBundle(string assetName)
        {
            mAssetName = string.IsNullOrEmpty(assetName) ? "asset" : assetName;
            objName = mAssetName;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(binary != null ? new AssetBundle("asset") : null);
        }

        public string[] GetAllAssetNames() { return new string[] { mAssetName.ToLowerInvariant() }; }

        public Object LoadAsset(string name)
        {
            if (!string.Equals(name, mAssetName, StringComparison.OrdinalIgnoreCase)) return null;
            if (mAsset == null) mAsset = new GameObject(mAssetName, false);
            return mAsset;
        }

        public Object[] LoadAllAssets() { return new Object[] { LoadAsset(mAssetName) }; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle mBundle;

        internal AssetBundleCreateRequest(AssetBundle bundle) : base(true) { mBundle = bundle; }

        public AssetBundle assetBundle { get { return mBundle; } }
    }
}
