// Stand-in for NGUI 3: widgets, panel, progress bars, scroll view and grid (state only, nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

    // NGUI: rounds the local position and resets the scale to +-1.
    public virtual void MakePixelPerfect()
    {
        Transform t = transform;
        Vector3 p = t.localPosition;
        t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        Vector3 s = t.localScale;
        t.localScale = new Vector3(Mathf.Sign(s.x), Mathf.Sign(s.y), 1f);
    }
}

public abstract class UIBasicSprite : UIWidget
{
    [SerializeField] float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [field: SerializeField] public string spriteName { get; set; }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UITexture : UIBasicSprite
{
    [field: SerializeField] public Texture mainTexture { get; set; }
}

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public int depth;
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    [field: SerializeField] public Vector4 clipRange { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;
    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    // Clamped to 0..1; a change runs onChange once (NGUI: not while another bar's onChange runs).
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            // Unlike NGUI, whose setter also resizes or refills foregroundWidget to show the new
            // value, this stub only stores the value and runs onChange, so nothing is updated on
            // screen.
            if (current == null && onChange != null)
            {
                current = this;
                try { EventDelegate.Execute(onChange); } finally { current = null; }
            }
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UIProgressBar { }

public class UIScrollView : MonoBehaviour
{
    public UIProgressBar horizontalScrollBar;
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;
    public bool hideInactive = true;
    public bool sorted = false;

    void Start() { Reposition(); }

    // Lays the (active) children out in rows of maxPerLine (0 = one row): (col*cellWidth, -row*cellHeight).
    public void Reposition()
    {
        var list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (!hideInactive || (c != null && c.gameObject.activeSelf)) list.Add(c);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        int x = 0, y = 0;
        foreach (Transform c in list)
        {
            float z = c.localPosition.z;
            c.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}
