/// <summary>
/// The axis a swipe follows, or None for neither axis.
/// </summary>
public enum SwipeDirection
{
    None,
    Horizontal,
    Vertical
}
