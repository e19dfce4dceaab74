/// <summary>
/// A background page built from the Panel_Background prefab; SwitchAnim plays its "Switch"
/// animation through the base page's RunAnimation.
/// </summary>
public class Panel_Background : BaseUIPage {

    public Panel_Background() : base(UIPageType.BackGround, UIPageMode.NoHideBackGround, UIPageCollider.None) {
    }

    protected override string PrefabPathName() {
        return "Prefabs/UI/Panel_Background";
    }

    public void SwitchAnim() {
        RunAnimation(transform, "Switch");
    }
}
