// Stand-in for NGUI 3: UITweener and the position, scale, rotation and alpha tweens.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime, mLast;
    float mAmountPerDelta = 1000f;
    float mFactor;

    float Now { get { return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time; } }

    public float amountPerDelta
    {
        get
        {
            if (duration <= 0f) return mAmountPerDelta < 0f ? -1000f : 1000f;
            float a = Mathf.Abs(1f / duration);
            return mAmountPerDelta < 0f ? -a : a;
        }
    }


    // A tween whose from and to still hold the class defaults starts from the current value (as NGUI
    // does when a tween is added in the editor), so a placeholder's tween does not snap its object.
    protected virtual void Awake() { if (HasDefaultRange) { SetStartToCurrentValue(); SetEndToCurrentValue(); } }
    protected virtual void OnEnable() { mLast = Now; }
    protected virtual void Start() { Update(); }

    protected virtual void Update()
    {
        float now = Now;
        if (!mStarted) { mStarted = true; mStartTime = now + delay; mLast = now; }
        float last = mLast;
        mLast = now;
        if (now < mStartTime) return;
        float delta = now - Mathf.Max(last, mStartTime);
        if (delta < 0f) delta = 0f;

        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            // NGUI swaps in a new list before running the old one, so a callback may Set a new one;
            // if none did, the old (non one-shot) delegates stay for the next play.
            List<EventDelegate> old = onFinished;
            // NGUI sets UITweener.current to this tween while these callbacks run, and this stub
            // has no current. NGUI also re-adds the old non-one-shot delegates even when a
            // callback added new ones, whereas this stub drops them in that case.
            onFinished = new List<EventDelegate>();
            EventDelegate.Execute(old);
            if (onFinished.Count == 0)
                foreach (EventDelegate ed in old) if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed, false);
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (isFinished) val = val >= 1f ? 1f : 0f;
        else if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
        else if (method == Method.EaseInOut) val = val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI);
        else if (method == Method.BounceIn) val = BounceLogic(val);
        else if (method == Method.BounceOut) val = 1f - BounceLogic(1f - val);
        OnUpdate(val, isFinished);
    }

    static float BounceLogic(float val)
    {
        if (val < 0.363636f) return 7.5685f * val * val;
        if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
        if (val < 0.909090f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
        val -= 0.9545454f;
        return 7.5625f * val * val + 0.984375f;
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void Toggle() { Play(mAmountPerDelta < 0f); }

    // Exact at both ends, so a finished tween lands on `to` (or `from`) exactly.
    protected static float Lerp(float a, float b, float t) { return t <= 0f ? a : t >= 1f ? b : a + (b - a) * t; }
    protected abstract void OnUpdate(float factor, bool isFinished);
    protected abstract bool HasDefaultRange { get; }
    public abstract void SetStartToCurrentValue();
    public abstract void SetEndToCurrentValue();
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
    protected override bool HasDefaultRange { get { return from == Vector3.zero && to == Vector3.zero; } }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
    protected override bool HasDefaultRange { get { return from == Vector3.one && to == Vector3.one; } }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
    protected override void OnUpdate(float f, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(Lerp(from.x, to.x, f), Lerp(from.y, to.y, f), Lerp(from.z, to.z, f)));
    }
    protected override bool HasDefaultRange { get { return from == Vector3.zero && to == Vector3.zero; } }
    public override void SetStartToCurrentValue() { from = value.eulerAngles; }
    public override void SetEndToCurrentValue() { to = value.eulerAngles; }
}

// Tweens the alpha of the UIWidget or UIPanel on the same object (kept here when there is none).
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float mAlpha = 1f;

    UIRect Target { get { return NGUITools.FindComponent<UIRect>(gameObject); } }
    public float value
    {
        get { UIRect r = Target; return r != null ? r.alpha : mAlpha; }
        set { UIRect r = Target; if (r != null) r.alpha = value; else mAlpha = value; }
    }
    protected override void OnUpdate(float f, bool isFinished) { value = Lerp(from, to, f); }
    protected override bool HasDefaultRange { get { return from == 1f && to == 1f; } }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
