/*
 * Cooldown display for a button. Each frame it compares the current time with the time stored
 * under "LotteryTime". Once the configured minutes have passed, it enables the button, plays its
 * rotation and hides the countdown. Until then the button stays disabled and the label shows the
 * time left as mm:ss.
 */
using UnityEngine;
using System;

public class UpdateLotteryTime : MonoBehaviour
{
    public UILabel _time;
    int coldTime;
    TweenRotation rot;
    void Start()
    {
        gameObject.GetComponent<UIButton>().isEnabled = false;
        // lotteryTime is read in minutes and multiplied by 60 below.
        coldTime = int.Parse(StaminaConfig.Instance().get("lotteryTime"));
        rot = gameObject.GetComponent<TweenRotation>();
    }

    void Update()
    {
        long time = long.Parse(PlayerPrefs.GetString("LotteryTime", "0"));
        TimeSpan timeSpan = System.DateTime.Now - DateTime.FromFileTime(time);
        int ShengYuTime = coldTime * 60 - (int)timeSpan.TotalSeconds;
        // Exactly zero remaining still counts as cooling down.
        if (ShengYuTime < 0)
        {
            gameObject.GetComponent<UIButton>().isEnabled = true;
            if (rot)
            {
                rot.enabled = true;
                rot.PlayForward();
            }
            _time.gameObject.SetActive(false);    
        }
        else
        {
            if (rot)
            {
                rot.enabled = false;
            }
            _time.gameObject.SetActive(true);
            gameObject.GetComponent<UIButton>().isEnabled = false;
        }


        // The text is set even while the label is hidden; 90 s shows "01:30".
        float minu = ShengYuTime / 60;
        int secon = ShengYuTime % 60;
        _time.text = ((int)minu).ToString("D2") + ":" + secon.ToString("D2");

    }
}
