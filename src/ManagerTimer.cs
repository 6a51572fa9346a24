/*
 * Runs timed callbacks identified by int keys. The add methods build a TimeCallBack, queue it and
 * return its key. Update measures frame times and calls update. update first moves queued
 * additions into the live dictionary, then applies queued removals, then ticks each live entry. An
 * entry whose tick reports finished is queued for removal and leaves on the next frame; its key
 * then goes into a recycle list that FreeKey hands out before making new keys. Callbacks are
 * coroutines started through CoroutineManager, and each gets the parameters supplied when it was
 * added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.Managers;

public class ManagerTimer : ToolSingleton<ManagerTimer>
{
    /// <summary>
    /// The next never-used key. Freed keys are reused first, so this value grows only when the
    /// recycle list is empty.
    /// </summary>
    int _freeIndex;//当时最大的index

    public class TimeCallBack
    {
        /// <summary>
        /// Sets what happens after firing. ALWAY restarts the wait, and COUNT restarts it until the
        /// fire count reaches parameters[0]; any other case finishes.
        /// </summary>
        public TIME_DESTORY cb_type;
        public TIME_TYPE cb_timetype;
        public int m_key;
        OnTimeCallBack callBack;
        object[] parameters;
        float tempTime;
        float _NextTime;
        float _startTime;
        float _speed;
        int _curCount;
        public TimeCallBack()
        {
        }
        public TimeCallBack(int key, float time, float speed, OnTimeCallBack call, object[] pa, TIME_TYPE timetype, TIME_DESTORY destory)
        {
            cb_type = destory;
            cb_timetype = timetype;
            m_key = key;
            callBack = call;
            parameters = pa;
            _speed = speed;
            if (_speed <= 0)
            {
                _speed = 1;
            } 
            // tempTime, the wait divided by speed, is the period used for restarts and for the
            // rate properties. A speed of 0 or below counts as 1.
            tempTime = time / _speed;
            _startTime = cb_timetype == TIME_TYPE.REAL ? Time.realtimeSinceStartup : Time.time; 
            _NextTime = _startTime + time;
            _curCount = 0;
        }
        public float Speed
        {
            set
            {
                float oldspeed = _speed;
                _speed = value;
                float speedspan = _speed / oldspeed;
                float ol = RemainTime;
                float newl = ol / speedspan;
                // The remaining wait is scaled by old speed over new speed. For example, with 3
                // seconds left and speed going from 1 to 2, _NextTime moves 1.5 seconds earlier.
                _NextTime = _NextTime + newl - ol;
            }
            get
            {
                return _speed;
            }
        }
        public float UsedTime
        {
            get
            {
                float nowtime = cb_timetype == TIME_TYPE.REAL ? Time.realtimeSinceStartup : Time.time;
                return nowtime - _startTime;
            }
        }
        public float RemainTime
        {
            get
            {
                float rdtime = _NextTime;
                float nowtime = cb_timetype == TIME_TYPE.REAL ? Time.realtimeSinceStartup : Time.time;
                return rdtime - nowtime;
            }
        }
        public float UsedRate
        {
            get
            {
                // For example, with a 4-second period and 1 second used, UsedRate is 0.25.
                return UsedTime / tempTime;
            }
        }
        public float RemainRate
        {
            get
            {
                return RemainTime / tempTime;
            }
        }
        public bool update()
        {
            // Firing is tested against the clock, not summed deltas, so one long frame fires once,
            // not once per missed period.
            if (RemainTime <= 0)
            {
                try
                {
                    if (callBack != null)
                    {
                        // The count goes up before the coroutine starts, so a callback that throws
                        // still uses up one of its COUNT firings.
                        _curCount++;
                        CoroutineManager.StartCoroutine(callBack(parameters));
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError(string.Format("TimeCallBack : {0} \r\n{1}", e.StackTrace, e.Message));
                }

                if (cb_type == TIME_DESTORY.ALWAY)
                {
                    // Restarts are measured from now, not from the missed deadline, so a late
                    // frame pushes every later firing back.
                    _startTime = cb_timetype == TIME_TYPE.REAL ? Time.realtimeSinceStartup : Time.time;
                    _NextTime = _startTime + tempTime;
                    return false;
                }
                else if (cb_type == TIME_DESTORY.COUNT && _curCount < (int)parameters[0])
                {
                    // For COUNT timers, parameters[0] must be an int total; for example, 3 fires
                    // three times, and the callback receives that same array.
                    _startTime = cb_timetype == TIME_TYPE.REAL ? Time.realtimeSinceStartup : Time.time;
                    _NextTime = _startTime + tempTime;
                    return false;
                }

                return true;
            }

            return false;
        }   
    }

    public delegate IEnumerator OnTimeCallBack(object[] p0);  

    Dictionary<int, TimeCallBack> _dicTimeCallBack = new Dictionary<int, TimeCallBack>();
    List<int> _recyList = new List<int>();//释放时的key
    List<TimeCallBack> _pendingAdd = new List<TimeCallBack>();//添加时要释放的
    List<int> _pendingRmv = new List<int>();//释放时要释放的

    public void update(float upt , float upfc,float uprt)
    {
        //把添加的放入正式列表
        for(int i = 0 ; i < _pendingAdd.Count ; i++)
        {
            // Additions are applied before removals, so a timer added and removed in the same
            // frame is dropped before it ever ticks.
            _dicTimeCallBack.Add(_pendingAdd[i].m_key, _pendingAdd[i]);
        }

        for (int k = 0; k < _pendingRmv.Count; k++)
        {
            if (_dicTimeCallBack.ContainsKey(_pendingRmv[k]))
            {
                _dicTimeCallBack.Remove(_pendingRmv[k]);
                // Only keys that were actually live are recycled, so a key queued twice is not
                // handed out twice.
                _recyList.Add(_pendingRmv[k]);
            }
        }
        //清空
        _pendingAdd.Clear();
        _pendingRmv.Clear();

        // Finished keys are collected first because the dictionary cannot change while it is being
        // enumerated; they leave on the next frame.
        List<int> removeKeys = new List<int>();

        foreach(KeyValuePair<int , TimeCallBack> kvp in _dicTimeCallBack)
        {
            int key = kvp.Key;
            TimeCallBack tcb = kvp.Value;
            bool finished = tcb.update();
            if(finished)
            {
                removeKeys.Add(key);
            }
        }

        for (int i = 0; i < removeKeys.Count; i++)
        {
            removeTimeCallBack(removeKeys[i]);
        }
    }
    int FreeKey
    {
        get
        {
            int i = -1;
            if (_recyList.Count > 0)
            {

                // Recycled keys come back oldest first.
                i = _recyList[0];
                _recyList.RemoveAt(0);
            }
            if (i == -1)
            {
                i = _freeIndex++;
            }
            return i;
        }
    }
    /// <summary>
    /// Calls back once after time seconds; the speed factor is always 1 and timing is real time.
    /// </summary>
    public int addTimeCallBack(float time, OnTimeCallBack callback, params object[] paraments)
    {
        int k = FreeKey;
        _pendingAdd.Add(new TimeCallBack(k, time, 1, callback, paraments, TIME_TYPE.REAL, TIME_DESTORY.DESTORY));
        return k;
    }
    /// <summary>
    /// Fires every time seconds until it is removed by key.
    /// </summary>
    public int addAlwayTimeCallBack(float time, OnTimeCallBack callback, params object[] paraments)
    {
        int k = FreeKey;
        _pendingAdd.Add(new TimeCallBack(k, time, 1, callback, paraments, TIME_TYPE.REAL, TIME_DESTORY.ALWAY));
        return k;
    }
    /// <summary>
    /// Expects the fire count as the first extra parameter, which is also passed to the callback.
    /// </summary>
    public int addCountTimeCallBack(float time, OnTimeCallBack callback, params object[] paraments)
    {
        int k = FreeKey;
        _pendingAdd.Add(new TimeCallBack(k, time, 1, callback, paraments, TIME_TYPE.REAL, TIME_DESTORY.COUNT));
        return k;
    }
    public void removeTimeCallBack(int key)
    {
        // A key still waiting in _pendingAdd is queued too; update adds before it removes.
        if (_dicTimeCallBack.ContainsKey(key) || _pendingAdd.Exists(t => t.m_key == key))
        {
            _pendingRmv.Add(key);
        }
    }

    void Update()
    {
        float upt = Time.deltaTime;
        float upfc = Time.fixedDeltaTime;
        float nt = Time.realtimeSinceStartup;
        // uprt is the real time since the previous frame. On the first frame lastrealtime is 0, so
        // uprt equals the whole time since startup.
        float uprt = nt - lastrealtime;
        lastrealtime = nt;
        update(upt, upfc, uprt);
    }
    float lastrealtime;
}
