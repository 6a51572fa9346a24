using UnityEngine;
using Core.Managers;

namespace Core
{
    /// <summary>
    /// 游戏入口
    /// </summary>
    public class GameEntry : MonoBehaviour
    {
        protected virtual void Awake()
        {
            // Survives scene loads because every CoroutineManager coroutine runs on this object.
            DontDestroyOnLoad(this);
            // Must run before any CoroutineManager.StartCoroutine call.
            CoroutineManager.Init(this);
        }

        // Use this for initialization
        protected virtual void Start()
        {

        }

        // Update is called once per frame
        protected virtual void Update()
        {
            EnterFrameManager.GetInstance().Do();
        }

    }
}
