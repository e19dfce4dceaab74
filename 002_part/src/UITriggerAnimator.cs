public class UITriggerAnimator : UIPageAnimator {
}
