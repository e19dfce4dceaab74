/// <summary>
/// Adds nothing to UIPageAnimator; it scales pages in and out alike.
/// </summary>
public class UITriggerAnimator : UIPageAnimator {
}
