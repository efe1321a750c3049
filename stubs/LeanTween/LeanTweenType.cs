// Stand-in for LeanTween's LeanTweenType (LeanTween), written for this project from its callers.
public enum LeanTweenType
{
    notUsed, linear, easeInQuad, easeInCubic, easeOutCubic, easeOutQuart, easeOutQuint,
    easeInExpo, easeOutExpo, easeInCirc, easeInBack, easeOutBack,
    once, clamp, pingPong
}
