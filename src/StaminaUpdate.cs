/*
 * Shows and refills stamina kept in PlayerPrefs. Start works out the cap and stamps a refill start
 * time. Update counts down to the next unit each frame; when the countdown ends it adds every
 * whole period that has passed, caps the total and restarts the timer. Stamina is stored under the
 * key 55001, and the timer under "StaminaTime" as file time.
 */
using UnityEngine;
using System;

public class StaminaUpdate : MonoBehaviour
{
    public UILabel _curStamina;
    public UILabel _curTime;
    int coldTime;
    int maxStamina;

    void Start()
    {
        //初始化体力
        maxStamina = PlayerPrefs.GetInt(55000.ToString(), 0) + StaminaConfig.Instance().getInt("max");
        int rewardId = 55001;
        int curStamina = PlayerPrefs.GetInt(rewardId.ToString(), 0);
        string time = PlayerPrefs.GetString("StaminaTime", "0");
        // With no stored time, or when stamina is full, the timer starts now.
        if (time == "0" || maxStamina == curStamina)
        {
            long l = System.DateTime.Now.ToFileTime();
            PlayerPrefs.SetString("StaminaTime", l.ToString());
        }
        // Period in minutes; Update multiplies it by 60.
        coldTime = StaminaConfig.Instance().getInt("recover");
        _curStamina.text = curStamina.ToString() + "/" + maxStamina;

    }

    void Update()
    {
        int rewardId = 55001;
        int curStamina = PlayerPrefs.GetInt(rewardId.ToString(), 0);

        // At or above max, the timer is hidden, no refill happens and the timer restarts, as in
        // Start, so refill time never builds up while full.
        bool isShow = curStamina < maxStamina;
        _curTime.transform.gameObject.SetActive(isShow);
        _curStamina.text = curStamina.ToString() + "/" + maxStamina;
        if (!isShow)
        {
            PlayerPrefs.SetString("StaminaTime", System.DateTime.Now.ToFileTime().ToString());
            return;
        }
        string time = PlayerPrefs.GetString("StaminaTime", "0");
        TimeSpan timeSpan = System.DateTime.Now - DateTime.FromFileTime(long.Parse(time));

        int ShengYuTime = coldTime * 60 - (int)timeSpan.TotalSeconds;
        if (ShengYuTime <=  0)
        {
            long l = System.DateTime.Now.ToFileTime();
            PlayerPrefs.SetString("StaminaTime", l.ToString());
            // Adds one unit for the period just ended plus one per further full period. With a 300
            // s period and 700 s elapsed, remaining is -400, so 400/300+1 gives 2 units. The timer
            // restarts from now, so the 100 s past the second unit are not carried over.
            int upCount = Mathf.Abs(ShengYuTime) / (coldTime * 60) + 1;
            upCount += PlayerPrefs.GetInt(rewardId.ToString(), 0);
            if (upCount > maxStamina)
            {
                upCount = maxStamina;
            }
            PlayerPrefs.SetInt(rewardId.ToString(), upCount);
            _curStamina.text = PlayerPrefs.GetInt(rewardId.ToString(), 0).ToString() + "/" + maxStamina;
            // The countdown shows the new period, not the overdue time.
            ShengYuTime = coldTime * 60;
        }


        // Integer division happens before the float conversion, so 125 s shows "02:05".
        float minu = ShengYuTime / 60;
        int secon = ShengYuTime % 60;
        _curTime.text = ((int)minu).ToString("D2") + ":" + secon.ToString("D2");
    }
}
