/*
 * The settings page from the Panel_Setting prefab; its close button plays the click sound and
 * closes the page through UIManager.
 */
using UnityEngine.UI;

public class UIGameSetting : BaseUIPage {

    public UIGameSetting() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None) {
    }

    private Button closeBtn;

    protected override string PrefabPathName() {
        return "Prefabs/UI/Panel_Setting";
    }

    protected override void Awake() {
        base.Awake();
        // Without a Button_Close child, Find gives null and this line throws.
        closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate {
            TestExtend.PlayAudio(closeBtn);
            UIManager.Instance.ClosePage<UIGameSetting>();
        });
    }
}
