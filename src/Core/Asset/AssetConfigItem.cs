using System;
using System.Collections;
using Core.Managers;
using UnityEngine;

namespace Core.Asset
{
    /// <summary>
    /// One entry of the AssetManager config: the asset called name inside the asset bundle at
    /// bundleUrl. The bundle, then the asset, are loaded on demand; each loaded event runs its
    /// handlers once.
    /// </summary>
    public class AssetConfigItem
    {
        public string name;
        public string bundleUrl;

        public event Action OnBundleLoaded;
        public event Action OnPrefabLoaded;

        private AssetBundle bundle;
        private UnityEngine.Object item;
        private bool bundleLoading;

        public bool IsBundleLoaded() { return bundle != null; }
        public bool IsBundleLoading() { return bundleLoading; }
        public bool IsPrefabLoaded() { return item != null; }
        // LoadPrefab loads at once, so no caller ever finds a prefab half loaded.
        public bool IsPrefabLoading() { return false; }
        public UnityEngine.Object GetItem() { return item; }
        public void SaveItem(UnityEngine.Object go) { item = go; }

        public void LoadBundle()
        {
            bundleLoading = true;
            CoroutineManager.StartCoroutine(LoadBundle_Impl());
        }

        private IEnumerator LoadBundle_Impl()
        {
            WWW www = new WWW(bundleUrl);
            yield return www;
            bundle = www.assetBundle;
            bundleLoading = false;
            Action handlers = OnBundleLoaded;
            OnBundleLoaded = null;
            if (handlers != null)
            {
                handlers();
            }
        }

        public void LoadPrefab()
        {
            item = bundle.Load(name);
            Action handlers = OnPrefabLoaded;
            OnPrefabLoaded = null;
            if (handlers != null)
            {
                handlers();
            }
        }
    }
}
