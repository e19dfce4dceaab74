/*
 * Drives the game's UI end to end on a headless engine: each test seeds PlayerPrefs, builds a
 * GameLogic object, steps frames at 30 per second, presses buttons by invoking their onClick, and
 * checks texts, active flags, saved prefs and lines written to the console. Console output is
 * captured so platform requests such as [Activity], [Sound] and [Animation] lines can be asserted
 * as text. Store purchases are completed by handing GameSdkManager.SDKCallBack a "BuyGoods <id>"
 * string. The constructor resets prefs and static flags and Dispose destroys the game object,
 * since tests share static engine state.
 */
using System;
using System.IO;
using SkiaSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable {
    /// <summary>
    /// Find paths are relative to UIManager's normal root, and pages are instantiated prefabs, so
    /// their names carry "(Clone)".
    /// </summary>
    const string StartPage = "Panel_GameStart(Clone)/", Shop = "Panel_Shop(Clone)/";
    /// <summary>
    /// Holds everything written to Console since the constructor; Contains checks search the whole
    /// text, so a line from earlier in the same test still matches.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    GameObject game;

    /// <summary>
    /// xUnit makes a new instance per test, so this runs before each one; a default nextFreeDate
    /// lies in the past, which the free-card test relies on to make the card claimable.
    /// </summary>
    public GameTests() {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        GameLogic.isDebug = false;
        GameDataManager.Instance.nextFreeDate = default;
    }

    /// <summary>
    /// Called by xUnit after each test and by StartGame; the null check covers tests that never
    /// start a game.
    /// </summary>
    public void Dispose() {
        if (game != null) UnityEngine.Object.Destroy(game);
    }

    // A new start of the game, as the player makes it.
    void StartGame() {
        // Destroys any earlier GameLogic first, so a second start replaces the running game
        // instead of adding one; the one second that follows lets the start page build before
        // lookups.
        Dispose();
        game = new GameObject("GameLogic");
        game.AddComponent<GameLogic>();
        Run(1);
    }

    static void Run(float seconds) {
        // Run(1) steps 30 frames of 1/30 s; Run(0.1f) steps only a few, enough for per-frame
        // refreshes but shorter than the page animations.
        for (int i = 0; i < seconds * 30; i++) Engine.Frame(1f / 30);
    }

    /// <summary>
    /// Find returns null for a missing path, which tests use to prove a page was destroyed.
    /// </summary>
    static Transform Get(string path) => UIManager.Instance.normalRoot.Find(path);

    static string TextOf(Transform target) => target.GetComponent<Text>().text;

    /// <summary>
    /// onClick.Invoke calls the listeners even when the Button is disabled, then a second passes so
    /// animations and delayed work finish.
    /// </summary>
    static void Click(Transform button) {
        button.GetComponent<Button>().onClick.Invoke();
        Run(1);
    }

    static void Click(string path) => Click(Get(path));

    /// <summary>
    /// Returns a card in display order: ShopScrollView holds the free card, the 100-gem pack and
    /// the $4.99 pack; SkinScrollView holds four skins.
    /// </summary>
    static Transform Card(string list, int index) => Get(Shop + list + "/Content").GetChild(index);

    /// <summary>
    /// Gold is written to prefs before the start, because the start page shows the gold read from
    /// prefs.
    /// </summary>
    void OpenShop(int gold = 0) {
        PlayerPrefs.SetInt("PlayerGoldNum", gold);
        StartGame();
        Click(StartPage + "Button_Skin");
    }

    [Fact]
    public void StartPageShowsLevelGoldAndOverlayAndFollowsGold() {
        PlayerPrefs.SetInt("PlayerGoldNum", 42);
        StartGame();
        Assert.Equal("Level 1", TextOf(Get(StartPage + "Anchor_TopLeft/Level/Text_Level")));
        Assert.Equal("42", TextOf(Get(StartPage + "Anchor_TopRight/GoldCoin/Text_GoldCoin")));
        Assert.False(Get(StartPage + "Button_Rank").gameObject.activeSelf);
        // Only the request's text is compared; the coordinates are asserted as written.
        Assert.Contains("[Activity] showElect(680, 760, 400, 400)", output.ToString());
        // Setting the property alone updates the label within a few frames, without another page
        // show.
        GameDataManager.PlayerGoldNum = 50;
        Run(0.1f);
        Assert.Equal("50", TextOf(Get(StartPage + "Anchor_TopRight/GoldCoin/Text_GoldCoin")));
    }

    [Fact]
    public void SettingsOpensAndCloses() {
        StartGame();
        Click(StartPage + "Button_Sitting");
        Assert.True(UIManager.Instance.GetPage<UIGameSetting>().isActive());
        Assert.Contains("[Sound] Click", output.ToString());
        Click("Panel_Setting(Clone)/Button_Close");
        Assert.False(UIManager.Instance.GetPage<UIGameSetting>().isActive());
        // Closing destroys the settings panel rather than only hiding it.
        Assert.Null(Get("Panel_Setting(Clone)"));
    }

    [Fact]
    public void PlaySwitchesBackgroundAndDisablesSideButtonsUntilEnableTrue() {
        StartGame();
        Click(StartPage + "Button_Start");
        Assert.Contains("[Animation] Panel_Background(Clone) Switch", output.ToString());
        // Start disables the side buttons until EnableTrue is called on the start page.
        Assert.False(Get(StartPage + "Button_Skin").GetComponent<Button>().enabled);
        Assert.False(Get(StartPage + "Anchor_Left/Button_NoAds").GetComponent<Button>().enabled);
        UIManager.Instance.GetPage<UIGameStart>().EnableTrue();
        Assert.True(Get(StartPage + "Button_Skin").GetComponent<Button>().enabled);
    }

    [Fact]
    public void RemoveAdsAsksTheStoreAndItsAnswerHidesTheButtonAtTheNextShow() {
        StartGame();
        Click(StartPage + "Anchor_Left/Button_NoAds");
        Assert.Contains("[Activity] onBuyGoods(bvm_removeads, 3.99, 0)", output.ToString());
        // The button stays visible after the request; it hides only once the store's answer has
        // arrived and the page is shown again.
        Assert.True(Get(StartPage + "Anchor_Left/Button_NoAds").gameObject.activeSelf);
        Singleton<GameSdkManager>.Instance.SDKCallBack("BuyGoods bvm_removeads");
        UIManager.Instance.ShowPage<UIGameStart>();
        Assert.False(Get(StartPage + "Anchor_Left/Button_NoAds").gameObject.activeSelf);
    }

    [Fact]
    public void PraiseOpensTheStorePage() {
        StartGame();
        Click(StartPage + "Button_Praise");
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=", output.ToString());
    }

    [Fact]
    public void SkinsOpensTheShopWithItsCards() {
        StartGame();
        // Invoked without running frames, to catch the shop at scale 0 before its opening
        // animation takes it to 1.
        Get(StartPage + "Button_Skin").GetComponent<Button>().onClick.Invoke();
        Assert.Contains("[Activity] closeElect()", output.ToString());
        Assert.Equal(0, Get("Panel_Shop(Clone)").localScale.x);
        Run(1);
        Assert.Equal(1, Get("Panel_Shop(Clone)").localScale.x);
        Assert.Equal(3, Get(Shop + "ShopScrollView/Content").childCount);
        Assert.Equal("FREE", TextOf(Card("ShopScrollView", 0).Find("Button_Buy/Text_Money")));
        Assert.False(Card("ShopScrollView", 0).Find("Text_GoldNum").gameObject.activeSelf);
        Assert.Equal("100 GEMS", TextOf(Card("ShopScrollView", 1).Find("Text_GoldNum")));
        Assert.Equal("$4.99", TextOf(Card("ShopScrollView", 2).Find("Button_Buy/Text_Money")));
        Assert.Equal(4, Get(Shop + "SkinScrollView/Content").childCount);
        // Skin 0 starts equipped and has no price; skin 2 costs 200 and shows its lock.
        Assert.True(Card("SkinScrollView", 0).Find("Image_Used").gameObject.activeSelf);
        Assert.False(Card("SkinScrollView", 0).Find("Money").gameObject.activeSelf);
        Assert.Equal("200", TextOf(Card("SkinScrollView", 2).Find("Money/Text_Money")));
        Assert.True(Card("SkinScrollView", 2).Find("Image_Lock").gameObject.activeSelf);
    }

    [Fact]
    public void FreeCardCountsDownAndIsClaimedByAnAdOrInDebug() {
        OpenShop();
        Transform free = Card("ShopScrollView", 0);
        Assert.True(free.Find("Button_Buy").gameObject.activeSelf);
        Click(free.Find("Button_Buy"));
        Assert.Contains("[Activity] showAdRewardedVideo(Gold)", output.ToString());
        // 125.5 seconds ahead shows as minutes and seconds, 2:05, while the buy button is hidden.
        GameDataManager.Instance.nextFreeDate = DateTime.Now.AddSeconds(125.5);
        Run(0.1f);
        Assert.Equal("2:05", TextOf(free.Find("Text_Time")));
        Assert.False(free.Find("Button_Buy").gameObject.activeSelf);

        GameDataManager.Instance.nextFreeDate = default;
        // In debug the button claims directly, and the timer restarts just under 30 minutes; after
        // the click's second it reads 29:59 or so, hence the prefix check.
        GameLogic.isDebug = true;
        Run(0.1f);
        Click(free.Find("Button_Buy"));
        Assert.StartsWith("29:5", TextOf(free.Find("Text_Time")));
        Assert.Contains("[Sound] Game_GetGold", output.ToString());
    }

    [Fact]
    public void GemPackAsksTheStoreAndItsAnswerAddsFliesAndSavesTheGems() {
        OpenShop(10);
        Click(Card("ShopScrollView", 1).Find("Button_Buy"));
        Assert.Contains("[Activity] onBuyGoods(gold2, 1.99", output.ToString());
        // Gold is unchanged until the store answers; the answer adds 100 at once, coins fly in
        // GoldParent for under a second, and gold3 then adds 500, 110 to 610.
        Assert.Equal(10, GameDataManager.PlayerGoldNum);
        Singleton<GameSdkManager>.Instance.SDKCallBack("BuyGoods gold2");
        Assert.Equal(110, GameDataManager.PlayerGoldNum);
        Run(0.1f);
        Assert.NotEqual(0, Get(Shop + "GoldParent").childCount);
        Run(1);
        Assert.Equal(0, Get(Shop + "GoldParent").childCount);
        Assert.Equal(110, PlayerPrefs.GetInt("PlayerGoldNum"));

        Click(Card("ShopScrollView", 2).Find("Button_Buy"));
        Singleton<GameSdkManager>.Instance.SDKCallBack("BuyGoods gold3");
        Run(1);
        Assert.Equal(610, PlayerPrefs.GetInt("PlayerGoldNum"));
    }

    [Fact]
    public void BuyingASkinNeedsEnoughGold() {
        OpenShop(150);
        Transform skin1 = Card("SkinScrollView", 1), skin2 = Card("SkinScrollView", 2);
        Click(skin1.Find("Money/ButtonBuy"));
        Assert.True(skin1.Find("Button_Use").gameObject.activeSelf);
        Assert.False(skin1.Find("Money").gameObject.activeSelf);
        Assert.Equal(50, PlayerPrefs.GetInt("PlayerGoldNum"));
        // SkinData lists skins 1 to 3 in order, one flag each, skin 0 not included: buying skin 1
        // for 100 takes 150 to 50 and sets the first flag.
        Assert.Equal("1,0,0", PlayerPrefs.GetString("SkinData"));
        Run(1);
        Assert.False(skin1.Find("Image_Lock").gameObject.activeSelf);

        Click(skin2.Find("Money/ButtonBuy"));
        // Skin 2 costs 200 but only 50 is left, so the lock animation plays and the skin, its
        // price and the gold stay as they were.
        Assert.Contains("[Animation] Image_Lock", output.ToString());
        Assert.Equal(0, skin2.GetComponent<SkinIsLock>().isLock);
        Assert.True(skin2.Find("Money").gameObject.activeSelf);
        Assert.Equal(50, GameDataManager.PlayerGoldNum);
    }

    [Fact]
    public void UseEquipsAnOwnedSkin() {
        // The middle flag marks skin 2 as owned, so it shows Use instead of a price.
        PlayerPrefs.SetString("SkinData", "0,1,0");
        OpenShop();
        Transform skin0 = Card("SkinScrollView", 0), skin2 = Card("SkinScrollView", 2);
        Assert.True(skin2.Find("Button_Use").gameObject.activeSelf);
        Click(skin2.Find("Button_Use"));
        // Using a skin saves its index and moves the Used marker off skin 0.
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerSkin"));
        Assert.True(skin2.Find("Image_Used").gameObject.activeSelf);
        Assert.False(skin2.Find("Button_Use").gameObject.activeSelf);
        Assert.False(skin0.Find("Image_Used").gameObject.activeSelf);
        Assert.True(skin0.Find("Button_Use").gameObject.activeSelf);
    }

    [Fact]
    public void ClosingTheShopRemovesItAfterItsAnimationAndReopeningBuildsItAnew() {
        OpenShop();
        Get(Shop + "Button_Close").GetComponent<Button>().onClick.Invoke();
        // After a few frames the shop is still active during its closing animation; after a second
        // it is gone, and reopening builds the cards again without duplicates.
        Run(0.1f);
        Assert.True(UIManager.Instance.GetPage<UIGameSkin>().isActive());
        Run(1);
        Assert.False(UIManager.Instance.GetPage<UIGameSkin>().isActive());
        Assert.Null(Get("Panel_Shop(Clone)"));
        Click(StartPage + "Button_Skin");
        Assert.Equal(3, Get(Shop + "ShopScrollView/Content").childCount);
        Assert.Equal(4, Get(Shop + "SkinScrollView/Content").childCount);
    }

    [Fact]
    public void ANewStartRestoresGoldSkinsAndTheEquippedSkin() {
        OpenShop(150);
        Click(Card("SkinScrollView", 1).Find("Money/ButtonBuy"));
        Click(Card("SkinScrollView", 1).Find("Button_Use"));
        // A new GameLogic reads gold, owned skins and the equipped skin back from prefs.
        StartGame();
        Assert.Equal("50", TextOf(Get(StartPage + "Anchor_TopRight/GoldCoin/Text_GoldCoin")));
        Click(StartPage + "Button_Skin");
        Assert.True(Card("SkinScrollView", 1).Find("Image_Used").gameObject.activeSelf);
        Assert.False(Card("SkinScrollView", 1).Find("Money").gameObject.activeSelf);
        Assert.True(Card("SkinScrollView", 0).Find("Button_Use").gameObject.activeSelf);
    }

    [Fact]
    public void NativeShareWritesThePictureAndAsksTheActivity() {
        Texture2D texture = new Texture2D(2, 2);
        // Unity's pixel (0,0) is bottom-left, while a decoded image counts rows from the top, so
        // the red pixel turns up at (0,1) in the 2x2 picture.
        texture.SetPixel(0, 0, new Color(1, 0, 0, 1));
        PlatformUtil.Instance().OnNativeShare("hi", texture);
        string said = output.ToString();
        Assert.Contains("[Activity] nativeShare(hi, ", said);
        // The written file's path sits between "(hi, ", five characters long, and the next ')'.
        int start = said.IndexOf("(hi, ") + 5;
        using SKBitmap picture = SKBitmap.Decode(said.Substring(start, said.IndexOf(')', start) - start));
        Assert.Equal(SKColors.Red, picture.GetPixel(0, 1));
    }

    /// <summary>
    /// A minimal page on the settings prefab, exposing the protected SetTargetActive and
    /// RunAnimation helpers.
    /// </summary>
    class Probe : BaseUIPage {
        protected override string PrefabPathName() => "Prefabs/UI/Panel_Setting";
        public void Set(GameObject target, bool active, Action done) => SetTargetActive(target, active, done);
        public void Play(Transform target, Action done) => RunAnimation(target, "Any", done);
    }

    [Fact]
    public void WithoutAnimatorsSetTargetActiveAndRunAnimationCallBackAtOnce() {
        StartGame();
        UIManager.Instance.ShowPage<Probe>();
        Probe page = UIManager.Instance.GetPage<Probe>();
        GameObject target = page.transform.Find("Button_Close").gameObject;
        int calls = 0;
        // With no animator the callback runs at once, before the target is deactivated; setting an
        // already inactive target still calls back, so all four calls land synchronously.
        page.Set(target, false, () => { Assert.True(target.activeSelf); calls++; });
        Assert.False(target.activeSelf);
        page.Set(target, false, () => calls++);
        page.Set(target, true, () => calls++);
        Assert.True(target.activeSelf);
        page.Play(target.transform, () => calls++);
        Assert.Equal(4, calls);
    }

    [Fact]
    public void APageHidesWithoutARootAnimatorAndATargetsAnimatorsCallBackOnce() {
        StartGame();
        UIManager.Instance.ShowPage<Probe>();
        // An animator on a child, not on the page root, does not stop the page from closing and
        // being destroyed.
        UIManager.Instance.GetPage<Probe>().transform.Find("Button_Close").gameObject.AddComponent<UIPageAnimator>();
        UIManager.Instance.ClosePage<Probe>();
        Run(1);
        Assert.Null(Get("Panel_Setting(Clone)"));

        UIManager.Instance.ShowPage<Probe>();
        Probe page = UIManager.Instance.GetPage<Probe>();
        GameObject target = page.transform.Find("Button_Close").gameObject;
        // Two trigger animators on the target and one on the page root: each change calls back
        // once after its animation, and the page's own scale stays at 1.
        target.AddComponent<UITriggerAnimator>();
        target.AddComponent<UITriggerAnimator>();
        page.gameobject.AddComponent<UITriggerAnimator>();
        int calls = 0;
        page.Set(target, false, () => calls++);
        Run(1);
        Assert.Equal(1, calls);
        Assert.False(target.activeSelf);
        Assert.Equal(1, page.transform.localScale.x);
        page.Set(target, true, () => calls++);
        Assert.Equal(1, page.transform.localScale.x);
        Run(1);
        Assert.Equal(2, calls);
        Assert.Equal(1, target.transform.localScale.x);
    }
}
