/*
 * Looks up asset config items by name and delivers the requested object to a callback. If the item
 * is not ready, the callback is deferred through the item's loaded events. GetAsset checks four
 * states in a fixed order: prefab loaded, prefab loading, bundle loaded, and otherwise a bundle
 * load.
 */
using System;
using System.Collections.Generic;
using Core;
using UnityEngine;

namespace Core.Asset
{
    // DO NOT USE THIS CLASS WHEN DEBUG WITHOUT AB ASSET!!!!
    public class AssetManager : IAssetManager
    {
        private readonly Dictionary<string, AssetConfigItem> _assetConfig;

        public AssetManager()
        {
            _assetConfig = new Dictionary<string, AssetConfigItem>();
        }

        /// <summary>
        /// The int keys of the incoming dictionary are discarded and items are re-keyed by their
        /// name. A name that is already present makes Dictionary.Add throw.
        /// </summary>
        public void LoadConfig(Dictionary<int, AssetConfigItem> config)
        {
            foreach (var item in config)
            {
                var value = item.Value;
                _assetConfig.Add(value.name, value);
            }
        }

        public void GetAsset(string assetNmae, Action<UnityEngine.Object> callBack)
        {
            // An unknown name is answered synchronously with null rather than an exception.
            if (!HasAsset(assetNmae))
            {
                callBack(null);
                return;
            }

            var assetItem = _assetConfig[assetNmae];

            //资源已经加载
            if (assetItem.IsPrefabLoaded())
            {
                callBack(assetItem.GetItem());
                return;
            }

            if (assetItem.IsPrefabLoading())
            {
                assetItem.OnPrefabLoaded += delegate () {callBack(assetItem.GetItem());};
                return;
            }

            //资源未加载
            if (assetItem.IsBundleLoaded())
            {
                assetItem.OnPrefabLoaded += delegate () { callBack(assetItem.GetItem()); };
                assetItem.LoadPrefab();

                return;
            }

            
            // When the bundle finishes, the request re-enters GetAsset, which then takes the
            // bundle-loaded branch above and starts the prefab load.
            assetItem.OnBundleLoaded += delegate () { GetAsset(assetNmae, callBack); };

            // The handler is attached before this check. A second request during a bundle load
            // therefore only queues its callback and does not start another load.
            if (!assetItem.IsBundleLoading())
            {
                assetItem.LoadBundle();
            }
            
            
        }

        public void SaveAsset(string assetNmae, UnityEngine.Object go)
        {
            if (HasAsset(assetNmae))
            {
                _assetConfig[assetNmae].SaveItem(go);
            }
        }


        public bool HasAsset(string assetNmae)
        {
            return _assetConfig.ContainsKey(assetNmae);
        }
    }
}
