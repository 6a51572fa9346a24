/*
 * Lets plain classes start coroutines through one MonoBehaviour. Init must come first, otherwise
 * StartCoroutine dereferences null.
 */
using System.Collections;
using UnityEngine;

namespace Core.Managers
{
    public class CoroutineManager
    {
        private static MonoBehaviour s_mono;

        public CoroutineManager()
        {

        }

        public static void Init(MonoBehaviour mono)
        {
            s_mono = mono;
        }

		public static Coroutine StartCoroutine(IEnumerator routine)
		{
			return s_mono.StartCoroutine(routine);
		}
    }
}
