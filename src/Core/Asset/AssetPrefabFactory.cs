/*
 * Pools scene GameObjects in one queue per resource name. GetAsset and GetInvisibleAsset dequeue a
 * pooled object or instantiate a new one from Resources. The ReclaimAsset overloads deactivate and
 * re-queue an object, either at once or after a delay. The pools are created in Awake, so no
 * method works before Awake has run. Clean destroys everything pooled plus the objects listed in
 * m_instantiateObjCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Core.Asset
{
    /// <summary>
    /// 基础工厂类
    /// </summary>
    public class AssetPrefabFactory : ToolSingleton<AssetPrefabFactory>
    {
        /// <summary>
        /// 游戏对象池
        /// </summary>
        private Dictionary<string, Queue<GameObject>> m_objCache;

        /// <summary>
        /// Objects removed from the pools and handed out, kept so that Clean can destroy them.
        /// ReclaimAsset removes an object from this list when it goes back into a pool.
        /// </summary>
        private List<GameObject> m_instantiateObjCache;

        public override void Awake()
        {
            base.Awake();
            m_objCache = new Dictionary<string, Queue<GameObject>>();
            m_instantiateObjCache = new List<GameObject>();
        }

        /// <summary>
        /// 从对象池中获得游戏对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public GameObject GetAsset(string name)
        {
            // GetCache creates an empty queue on first use, so an unseen name simply falls through
            // to instantiation.
            var queue = GetCache(name);
            if (queue.Count > 0)
            {
                var go = queue.Dequeue();
                m_instantiateObjCache.Add(go);
                go.SetActive(true);
                return go;
            }

            // The name is a Resources path.
            return (GameObject) Object.Instantiate(Resources.Load<GameObject>(name));
        }

        public GameObject GetInvisibleAsset(string name)
        {
            var queue = GetCache(name);
            GameObject go;
            if (queue.Count > 0)
            {
                // A pooled object is already inactive because every ReclaimAsset path deactivates
                // it, so only a new instance needs SetActive(false).
                go = queue.Dequeue();
            }
            else
            {
                go = (GameObject) Object.Instantiate(Resources.Load<GameObject>(name));
                go.SetActive(false);
            }

            m_instantiateObjCache.Add(go);

            return go;
        }


        /// <summary>
        /// 回收游戏对象,存起来
        /// </summary>
        /// <param name="name"></param>
        /// <param name="go"></param>
        public void ReclaimAsset(string name, GameObject go)
        {
            // Reclaimed objects are parented under the factory's own transform unless the overload
            // with a parent is used.
            go.transform.parent = transform;
            go.SetActive(false);
            GetCache(name).Enqueue(go);
            m_instantiateObjCache.Remove(go);
        }

        public void ReclaimAsset(string name, GameObject go, float time)
        {
            // The delay runs as a coroutine on this component, so Clean's StopAllCoroutines
            // cancels any reclaim still pending.
            StartCoroutine(DelayReclaim(name, go, time));
        }

        public void ReclaimAsset(string name, GameObject go, Transform parent)
        {
            go.transform.parent = parent;
            go.SetActive(false);
            GetCache(name).Enqueue(go);
            m_instantiateObjCache.Remove(go);
        }

        IEnumerator DelayReclaim(string name, GameObject go, float time)
        {
            yield return new WaitForSeconds(time);
            ReclaimAsset(name, go);
        }

        /// <summary>
        /// Lazily adds an empty queue for a new name and returns the stored queue, so callers never
        /// see a missing key.
        /// </summary>
        private Queue<GameObject> GetCache(string name)
        {
            if (!m_objCache.ContainsKey(name))
            {
                m_objCache.Add(name, new Queue<GameObject>());
            }

            return m_objCache[name];
        }

        public void Clean()
        {
            // Pending delayed reclaims are stopped first. Otherwise one could fire after the clear
            // and enqueue an already destroyed object.
            StopAllCoroutines();

            m_objCache.ApplyAllItem(pair =>
            {
                pair.Value.ApplyAllItem(cache =>
                {
                    Destroy(cache);
                });
            });
            m_objCache.Clear();

            m_instantiateObjCache.ApplyAllItem(go => { Destroy(go); });
            m_instantiateObjCache.Clear();
        }
    }
}
