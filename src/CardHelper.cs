using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class CardHelper {

    /// <summary>
    /// A short press bounce of the button.
    /// </summary>
    public static void btnMove(Button btn) {
        DOTween.Sequence()
            .Append(btn.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f))
            .Append(btn.transform.DOScale(Vector3.one, 0.1f));
    }
}
