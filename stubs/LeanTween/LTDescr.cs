// Stand-in for LeanTween's tween description LTDescr (LeanTween), written for this project from its callers.
using System;
using UnityEngine;

public class LTDescr
{
    private const float Epsilon = 0.00001f;

    public int id;
    internal GameObject gameObject;
    internal bool hasGameObject;
    internal float time;
    internal bool cancelled;
    internal Action start;
    internal Action<float> apply;
    internal Action<float> onUpdateFloat;
    internal Action<Vector2> onUpdateVector2;
    internal Action onComplete;

    private float passed;
    private float delay;
    private float direction = 1f;
    private bool started;
    private int loopCount;
    private LeanTweenType loopType = LeanTweenType.once;
    private LeanTweenType easeType = LeanTweenType.linear;

    // Advances the tween by dt; true when it has ended (or its GameObject was destroyed).
    internal bool Step(float dt)
    {
        if (hasGameObject && gameObject == null)
        {
            cancelled = true;
            return true;
        }
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > Epsilon)
            {
                return false;
            }
            // Unlike LeanTween, which spends the whole frame that ends the delay on the delay
            // alone, this stub carries the overshoot into the tween: a delay of 0.1 and a dt of
            // 0.25 advance it by 0.15 at once.
            dt = -delay;
            delay = 0f;
            if (dt <= Epsilon)
            {
                return false;
            }
        }
        if (!started)
        {
            started = true;
            if (start != null)
            {
                start();
            }
        }
        passed += dt * direction;
        bool finished;
        if (direction > 0f)
        {
            finished = passed >= time - Epsilon;
            if (finished)
            {
                passed = time;
            }
        }
        else
        {
            finished = passed <= Epsilon;
            if (finished)
            {
                passed = 0f;
            }
        }
        apply(Ease(time > 0f ? passed / time : (direction > 0f ? 1f : 0f)));
        if (!finished)
        {
            return false;
        }
        loopCount--;
        if (loopType == LeanTweenType.pingPong)
        {
            direction = -direction;
        }
        else
        {
            passed = 0f;
        }
        return loopCount == 0 || loopType == LeanTweenType.once;
    }

    private float Ease(float t)
    {
        const float s = 1.70158f;
        float u = 1f - t;
        switch (easeType)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1f - u * u * u;
            case LeanTweenType.easeOutQuart: return 1f - u * u * u * u;
            case LeanTweenType.easeOutQuint: return 1f - u * u * u * u * u;
            // This stub pins easeInExpo to 0 at t = 0 and easeOutExpo to 1 at t = 1, whereas
            // LeanTween's formulas leave both ends 2^-10, about 0.001, off.
            case LeanTweenType.easeInExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
            case LeanTweenType.easeOutExpo: return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case LeanTweenType.easeInCirc: return 1f - (float)Math.Sqrt(1f - t * t);
            case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
            case LeanTweenType.easeOutBack: return 1f - u * u * ((s + 1f) * u - s);
            default: return t;
        }
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public LTDescr setEaseInQuad() { return setEase(LeanTweenType.easeInQuad); }
    public LTDescr setEaseInCubic() { return setEase(LeanTweenType.easeInCubic); }
    public LTDescr setEaseOutCubic() { return setEase(LeanTweenType.easeOutCubic); }
    public LTDescr setEaseOutQuart() { return setEase(LeanTweenType.easeOutQuart); }
    public LTDescr setEaseOutQuint() { return setEase(LeanTweenType.easeOutQuint); }
    public LTDescr setEaseInExpo() { return setEase(LeanTweenType.easeInExpo); }
    public LTDescr setEaseOutExpo() { return setEase(LeanTweenType.easeOutExpo); }
    public LTDescr setEaseInCirc() { return setEase(LeanTweenType.easeInCirc); }
    public LTDescr setEaseInBack() { return setEase(LeanTweenType.easeInBack); }
    public LTDescr setEaseOutBack() { return setEase(LeanTweenType.easeOutBack); }

    // Endless unless a count of there-and-back trips is given.
    public LTDescr setLoopPingPong()
    {
        loopType = LeanTweenType.pingPong;
        loopCount = loopCount == 0 ? -1 : loopCount;
        return this;
    }

    public LTDescr setLoopPingPong(int loops)
    {
        loopType = LeanTweenType.pingPong;
        loopCount = loops == -1 ? loops : loops * 2;
        return this;
    }

    public LTDescr setLoopClamp()
    {
        loopType = LeanTweenType.clamp;
        loopCount = loopCount == 0 ? -1 : loopCount;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<Vector2> onUpdate)
    {
        onUpdateVector2 = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}
