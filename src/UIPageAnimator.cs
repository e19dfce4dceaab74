using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Enable scales the object up from zero, Disable scales it down to zero; then the action runs.
/// </summary>
public class UIPageAnimator : MonoBehaviour {

    public void RunAnimation(UIEDAnimatorData.AniType type, Action action) {
        bool enable = type == UIEDAnimatorData.AniType.Enable;
        if (enable) {
            transform.localScale = Vector3.zero;
        }
        transform.DOScale(enable ? Vector3.one : Vector3.zero, 0.2f).onComplete = delegate () {
            if (action != null) {
                action();
            }
        };
    }
}
