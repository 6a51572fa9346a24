/*
 * Drives a boss health display made of stacked bars, where each bar holds OneInBarHPQuantity HP.
 * InitBoosBar fills the front and back bars and sets both bar indices. UpdateBossBar moves the
 * front bar and its index as HP changes. Update runs every frame and lets the back bar trail
 * behind, draining one lost bar at a time until its index reaches the front one. The two indices,
 * NowBarCount and TargetBarCount, pick the colours from BarColorList and also set the widget
 * depths and the drain speed.
 */
using UnityEngine;

public class BossHPBarControl : MonoBehaviour
{
    public Color[] BarColorList;
    public UIProgressBar HPBar;
    public UIProgressBar HPBarBack;
    public UIProgressBar HPBarBackShade;
    public UISprite HPBackSprite;
    public UILabel HPLabel;
    public GameObject ObjBarCount;
    /// <summary>
    /// HP that fills one bar. UpdateBossBar and InitBoosBar divide by it, so it must be above zero.
    /// </summary>
    public int OneInBarHPQuantity;
    public float BarBackReduceSpeed = 0.1f;

    public UISprite HeadIcon;

    private int _BarColor;
    private int _BarBackColor;
    private int _BarLeftColor;
    private int NowBarCount;
    private int TargetBarCount;

    /// <summary>
    /// This setter, like the two below it, wraps any index into BarColorList: a negative value
    /// becomes the last index, and any other value is taken modulo the length, so with four colours
    /// 5 gives 1 and -1 gives 3. An empty list makes the modulo throw.
    /// </summary>
    private int BarColorIndex
    {
        get
        {
            return this._BarColor;
        }
        set
        {
            if (value < 0)
            {
                value = this.BarColorList.Length - 1;
            }
            value %= this.BarColorList.Length;
            this._BarColor = value;
        }
    }

    private int BarBackColorIndex
    {
        get
        {
            return this._BarBackColor;
        }
        set
        {
            if (value < 0)
            {
                value = this.BarColorList.Length - 1;
            }
            value %= this.BarColorList.Length;
            this._BarBackColor = value;
        }
    }

    private int BarLeftColorIndex
    {
        get
        {
            return this._BarLeftColor;
        }
        set
        {
            if (value < 0)
            {
                value = this.BarColorList.Length - 1;
            }
            value %= this.BarColorList.Length;
            this._BarLeftColor = value;
        }
    }

    private void Update()
    {
        this.HPBarBackShade.value = this.HPBarBack.value;
        this.BarColorIndex = this.NowBarCount;
        this.BarBackColorIndex = this.TargetBarCount;
        // The sprite behind uses the colour one step below the back bar, wrapping to the last
        // colour when that step is -1.
        this.BarLeftColorIndex = this.BarBackColorIndex - 1;
        if (this.HPBar.value < this.HPBarBack.value || this.TargetBarCount > this.NowBarCount)
        {
            // The back bar drains while the front bar is lower or while bars are still to be
            // removed. When it nears empty with bars left, it refills and its index drops by one,
            // so it walks down one bar per pass.
            this.HPBarBack.value -= Time.deltaTime * this.BarBackReduceSpeed;
            if (this.HPBarBack.value < 0.01f && this.TargetBarCount != 0 && this.TargetBarCount > this.NowBarCount)
            {
                this.HPBarBack.value = 1;
                this.TargetBarCount -= 1;
            }
        }
        this.HPBar.foregroundWidget.color = this.BarColorList[this.BarColorIndex];
        this.HPBarBack.foregroundWidget.color = this.BarColorList[this.BarBackColorIndex];
        this.HPBackSprite.color = this.BarColorList[this.BarLeftColorIndex];
        UIWidget hpbarBack = this.HPBarBack.foregroundWidget;
        int depth;
        // While bars are still draining, the back bar, its shade and the sprite behind are raised
        // to depths 7, 8 and 5; otherwise they drop to 3, 4 and 1.
        if (this.TargetBarCount > this.NowBarCount)
        {
            depth = 7;
        }
        else
        {
            depth = 3;
        }
        hpbarBack.depth = depth;
        UIWidget hpbarBackShade = this.HPBarBackShade.foregroundWidget;
        int depth2;
        if (this.TargetBarCount > this.NowBarCount)
        {
            depth2 = 8;
        }
        else
        {
            depth2 = 4;
        }
        hpbarBackShade.depth = depth2;
        UISprite hpbackSprite = this.HPBackSprite;
        int depth3;
        if (this.TargetBarCount > this.NowBarCount)
        {
            depth3 = 5;
        }
        else
        {
            depth3 = 1;
        }
        hpbackSprite.depth = depth3;
        // On the last bar there is no bar behind, so the sprite is made transparent.
        if (this.TargetBarCount == 0)
        {
            this.HPBackSprite.color = new Color(0f, 0f, 0f, 0f);
        }
        this.ObjBarCount.SetActive(this.TargetBarCount > 0);
        // Shows the number of bars left as the trailing index plus one.
        this.HPLabel.text = (this.TargetBarCount + 1).ToString();
        // The drain speed grows with how many bars the back bar is behind, and each later check
        // overrides the earlier ones. Being 7 behind gives 1.5, and 20 or more gives 4. With none
        // behind it is 0.1, or 1 once the front bar is empty.
        int num = Mathf.Abs(this.NowBarCount - this.TargetBarCount);
        if (num == 0)
        {
            this.BarBackReduceSpeed = 0.1f;
        }
        if (num >= 1 || (num == 0 && this.HPBar.value == 0f))
        {
            this.BarBackReduceSpeed = 1f;
        }
        if (num >= 5)
        {
            this.BarBackReduceSpeed = 1.5f;
        }
        if (num >= 10)
        {
            this.BarBackReduceSpeed = 2f;
        }
        if (num >= 15)
        {
            this.BarBackReduceSpeed = 3f;
        }
        if (num >= 20)
        {
            this.BarBackReduceSpeed = 4f;
        }
        // Any widget whose value is zero is hidden.
        this.HPBar.foregroundWidget.gameObject.SetActive(this.HPBar.value != 0f);
        this.HPBarBack.foregroundWidget.gameObject.SetActive(this.HPBarBack.value != 0f);
        this.HPBarBackShade.foregroundWidget.gameObject.SetActive(this.HPBarBackShade.value != 0f);
    }

    public void UpdateBossBar(int HPValue, int BarCount)
    {
        // For example, with 1000 HP per bar, 3450 HP gives value 0.45 and bar index 3.
        // An exact multiple fills the bar below, as InitBoosBar does: 3000 HP gives value 1 and index 2.
        this.HPBar.value = (float)((HPValue - 1) % this.OneInBarHPQuantity + 1) / (float)this.OneInBarHPQuantity;
        // Only the front index moves here; TargetBarCount keeps its value, so Update drains the
        // back bar toward the new index. Zero HP gives value 0 and index 0, since C# truncates
        // -1/1000 to 0.
        this.NowBarCount = (HPValue - 1) / this.OneInBarHPQuantity;
    }

    public void InitBoosBar(int HPValue, int BarCount, string head)
    {
        // Starts full with both indices equal, so no drain plays. For example, 5000 HP at 1000 per
        // bar shows "5" and index 4.
        this.HPLabel.text = (HPValue / this.OneInBarHPQuantity).ToString();
        this.HPBar.value = 1f;
        this.HPBarBack.value = this.HPBar.value;
        this.NowBarCount = (HPValue / this.OneInBarHPQuantity) - 1;
        this.TargetBarCount = NowBarCount;
        this.HeadIcon.spriteName = head;
    }
}
