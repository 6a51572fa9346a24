/*
 * A pool of Unity objects that does not need a component. Pop returns the most recently pushed
 * instance, or clones the prefab when the stack is empty. Push keeps an instance only while the
 * stack holds fewer than the limit; a negative limit means no bound.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池,不继承Mono
/// </summary>
namespace Core.Asset
{
    public class ObjectPool<T> where T : Object
    {
        private readonly Object prefab;

        //对象池
        private readonly Stack<T> cache;

        //对象池实例数量
        private readonly int maxCount;

        public ObjectPool(Object prefab, int count)
        {
            this.prefab = prefab;
            this.cache = new Stack<T>();
            maxCount = count;
        }

        /// <summary>
        /// 存一个实例
        /// </summary>
        /// <param name="obj"></param>
        public void Push(T obj)
        {
            //如果是-1则代表没有上限
            if (maxCount < 0 || cache.Count < maxCount)
            {
                // With maxCount 2 and two stored instances, a third Push is ignored; the object is
                // neither stored nor destroyed.
                cache.Push(obj);
            }
        }

        /// <summary>
        /// 获取一个实例
        /// </summary>
        /// <returns></returns>
        public T Pop()
        {
            if (cache.Count > 0)
            {
                return cache.Pop();
            }

            // The prefab must be a T, otherwise this cast throws.
            return (T) Object.Instantiate(prefab);
        }
    }
}
