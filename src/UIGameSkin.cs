/*
 * Shows the shop page, listing gem packs and player skins, with every row built once in Awake by
 * cloning template children for each entry of GameStaticDataManager's shop and skin tables. The
 * zero-price gem entry is kept in freeGold, and Update rewrites its cooldown display every frame
 * from GameDataManager.nextFreeDate. Each skin row carries a SkinIsLock flag, 0 for locked and 1
 * for owned. Start applies the initial look, a Use button changes GameDataManager.SkinIndex and
 * restyles all rows through ResetSkins, and BuySkins spends gold, marks the skin owned and saves
 * both the ownership list and the gold total through GamePlayerPrefsManager.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameSkin : BaseUIPage {

    public UIGameSkin() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None) {
    }

    private Button playBtn;
    private Button closeBtn;

    private GameObject skinPre;
    private GameObject shopPre;

    /// <summary>
    /// Both dictionaries are keyed by table Index; skinDic leaves out the default skin at Index 0,
    /// which is held in normalSkin instead.
    /// </summary>
    private Dictionary<int, GameObject> skinDic = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> ShopDic = new Dictionary<int, GameObject>();

    private Transform skinContent;
    private Transform shopContent;
    private Transform GoldParent;

    private GameObject normalSkin;
    private GameObject freeGold;

    protected override string PrefabPathName() {
        return "Prefabs/UI/Panel_Shop";
    }

    protected override void Awake() {
        base.Awake();
        // Awake runs again whenever the page is rebuilt after Destroy, so both dictionaries are
        // emptied first; Dictionary.Add would throw on a repeated Index.
        skinDic.Clear();
        ShopDic.Clear();

        //商店界面
        closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate {
            TestExtend.PlayAudio(closeBtn);
            UIManager.Instance.ClosePage<UIGameSkin>();
        });

        // Each row below is a clone of one of these template children and is switched on right
        // after Instantiate.
        skinPre = transform.Find("Skin").gameObject;
        skinContent = transform.Find("SkinScrollView/Content");
        GoldParent = transform.Find("GoldParent");

        shopPre = transform.Find("ShopGold").gameObject;
        shopContent = transform.Find("ShopScrollView/Content");

        Debug.Log(skinContent);

        foreach (var item in GameStaticDataManager.shopDataDic.Values) {
            GameObject a = Instantiate(shopPre, shopContent);
            a.SetActive(true);
            float price = GameStaticDataManager.GetShopDataBaseIndex(item.Index).Price;
            Image sprite = a.transform.Find("Image_Glod").GetComponent<Image>();
            sprite.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite("SkinGold", item.Resources);
            Button Buy = a.transform.Find("Button_Buy").GetComponent<Button>();
            Text Money = a.transform.Find("Button_Buy/Text_Money").GetComponent<Text>();
            Image Img = a.transform.Find("Static_ImageGold").GetComponent<Image>();
            Text GoldNumText = a.transform.Find("Text_GoldNum").GetComponent<Text>();
            Text ShoptimeText = a.transform.Find("Text_Time").GetComponent<Text>();
            // A zero price marks the free, ad-rewarded entry: its timer text shows, and its Buy
            // button starts hidden until UpdateTime finds the cooldown over. UpdateTime reads
            // freeGold every frame, so it relies on the table containing such an entry.
            if (price == 0) {
                Debug.Log(price);
                ShoptimeText.transform.SetActive(true);
                Buy.transform.SetActive(false);
                Img.transform.SetActive(false);
                GoldNumText.transform.SetActive(false);
                freeGold = a;
                Buy.onClick.AddListener(delegate () {
                    TheSpeceBallData.Gode1 = Buy.gameObject;
                    // Debug builds grant the reward locally and restart the cooldown 30 minutes
                    // (1800 seconds) from now; other builds ask the platform for a rewarded ad
                    // tagged Gold.
                    if (GameLogic.isDebug) {
                        Gold(TheSpeceBallData.Gode1, 5);
                        GameDataManager.Instance.nextFreeDate = DateTime.Now.AddSeconds(30 * 60);
                    }
                    else {
                        PlatformUtil.Instance().OnShowAdRewarded("Gold");
                    }
                });
            }
            else {
                Money.text = GameStaticDataManager.GetShopDataBaseIndex(item.Index).ButtonText;
                ShoptimeText.transform.SetActive(false);
                Buy.transform.SetActive(true);
                // Shows the pack size; for example, a MoneyNum of 500 gives the label 500 GEMS.
                GoldNumText.text = GameStaticDataManager.GetShopDataBaseIndex(item.Index).MoneyNum.ToString() + " GEMS";
                Buy.onClick.AddListener(delegate () {
                    // The pressed button is stored in TheSpeceBallData before the purchase starts:
                    // Index 2 goes in Gode2 and any other paid Index in Gode3. The product id is
                    // gold plus the Index, so Index 3 buys gold3.
                    if (item.Index == 2)
                        TheSpeceBallData.Gode2 = Buy.gameObject;
                    else
                        TheSpeceBallData.Gode3 = Buy.gameObject;
                    if (GameLogic.isDebug) {
                        Debug.Log("gold" + item.Index);
                        // Debug builds skip the store and pass BuyGoods and the product id
                        // directly to the SDK callback.
                        Singleton<GameSdkManager>.Instance.SDKCallBack(string.Format("{0} {1}", TheSpeceBallData.BuyGoods, "gold" + item.Index));
                    }
                    else
                        PlatformUtil.Instance().OnBuyGoods("gold" + item.Index.ToString(), price, 1);
                });
            }
            ShopDic.Add(item.Index, a);
        }
        //Skin界面
        foreach (var item in GameStaticDataManager.skinDataDic.Values) {
            GameObject skin = Instantiate(skinPre, skinContent);
            SkinIsLock skinIsLock = skin.GetComponent<SkinIsLock>();
            skin.SetActive(true);

            // Saved ownership holds one entry per non-default skin, so skin Index n reads
            // SkinIndexs[n - 1], and Index 3 reads element 2. With no saved data, the row keeps
            // the prefab's isLock value.
            if (GameDataManager.SkinIndexs.Count != 0 && item.Index != 0) {
                skinIsLock.isLock = GameDataManager.SkinIndexs[item.Index - 1];
            }
            int MoneyNum = GameStaticDataManager.GetSkinDataBaseIndex(item.Index).MoneyNum;

            skin.transform.Find("Button_Use").GetComponent<Button>().onClick.AddListener(() => {
                TestExtend.PlayAudio(skin.transform);
                GameDataManager.SkinIndex = item.Index;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerSkin", GameDataManager.SkinIndex);
                ResetSkins();
            });
            skin.transform.Find("Money/ButtonBuy").GetComponent<Button>().onClick.AddListener(() => {
                TestExtend.PlayAudio(skin.transform);
                BuySkins(item.Index);
            });
            skin.transform.Find("Image_Skin").GetComponent<Image>().sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite("Skin", item.Resources);

            // The default skin is forced to owned (isLock 1), has its price hidden and stays out
            // of skinDic.
            if (item.Index == 0) {
                skin.transform.Find("Image_Used").SetActive(true);
                skin.transform.Find("Image_Lock").SetActive(false);
                skin.transform.Find("Button_Use").SetActive(true);
                skin.transform.Find("Money").SetActive(false);

                skinIsLock.isLock = 1;
                normalSkin = skin;
            }
            else {
                skin.transform.Find("Money/Text_Money").GetComponent<Text>().text = MoneyNum.ToString();
                skinDic.Add(item.Index, skin);
            }
        }
    }

    protected override void Start() {
        base.Start();
        // Each row gets its lock, price and Used marker from its isLock flag and the current
        // SkinIndex.
        SetSkinInfo(0, normalSkin.transform);
        foreach (var item in skinDic.Keys) {
            SetSkinInfo(item, skinDic[item].transform);
        }
    }

    public override void Update() {
        base.Update();
        UpdateTime();
    }

    public void Gold(GameObject obj, int GoldNum) {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_GetGold);
        // The timer is tied to this page's GameObject; each tick spawns a pooled Gold prefab under
        // GoldParent, which moves to local zero over 0.2 seconds and is destroyed when the tween
        // ends. The finishing callback saves PlayerGoldNum.
        TimeReckon time = Singleton<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        time.StartTimerForPreMoment(5, 0.05f, delegate () {
            GameObject GAObj = GameObjectPool.Get("Prefabs/Gold", obj);
            GAObj.transform.localScale = Vector3.one;
            GAObj.transform.localPosition = Vector3.zero;
            GAObj.transform.SetParent(GoldParent);
            var tween = GAObj.transform.DOLocalMove(Vector3.zero, 0.2f, false);
            tween.onComplete = delegate () {
                Destroy(GAObj);
            };
        }, delegate () {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);
        });
    }

    /// <summary>
    /// 免费得刷新时间
    /// </summary>
    private void UpdateTime() {
        TimeSpan span = GameDataManager.Instance.nextFreeDate - System.DateTime.Now;
        Text text = freeGold.transform.Find("Text_Time").GetComponent<Text>();
        Button buyBtn = freeGold.transform.Find("Button_Buy").GetComponent<Button>();
        Text buyText = freeGold.transform.Find("Button_Buy/Text_Money").GetComponent<Text>();
        // Once the cooldown has passed, the timer text is cleared and the Buy button comes back
        // with the label of shop entry 1.
        if (span.TotalSeconds <= 0) {
            text.text = string.Empty;
            buyBtn.transform.SetActive(true);
            buyText.text = GameStaticDataManager.GetShopDataBaseIndex(1).ButtonText;
        }
        else {
            // Shows whole minutes and zero-padded seconds: 125 seconds left shows 2:05.
            text.text = string.Format("{0}:{1}", (int)span.TotalSeconds / 60, ((int)span.TotalSeconds % 60).ToString("00"));
            buyBtn.transform.SetActive(false);
        }

    }

    private void SetSkinInfo(int _skinIndex, Transform _target, bool _islock = false, BaseTask _task = null) {

        Transform Lock = _target.Find("Image_Lock");
        Transform Inused = _target.Find("Image_Used");
        Transform UseBtn = _target.Find("Button_Use");
        Transform Money = _target.Find("Money");

        SkinIsLock skinIsLock = _target.GetComponent<SkinIsLock>();

        // isLock 0 shows the lock and hides the Used marker, leaving the price row as it is; any
        // other value hides lock and price, shows Use, and on the selected skin swaps Use for the
        // Used marker.
        if (skinIsLock.isLock == 0) {
            Lock.SetActive(true);
            Inused.SetActive(false);
        }
        else {
            Lock.SetActive(false);
            Inused.SetActive(true);
            UseBtn.SetActive(true);
            Money.SetActive(false);

            if (GameDataManager.SkinIndex == _skinIndex) {
                Inused.SetActive(true);
                UseBtn.SetActive(false);
            }
            else {
                Inused.SetActive(false);
            }
        }
    }

    private void ResetSkins() {
        ResetSkin(0);
        foreach (var item in skinDic.Keys) {
            ResetSkin(item);
        }
    }

    /// <summary>
    /// Runs for every row after a Use click: only the row whose index equals SkinIndex shows Used
    /// and hides Use, and the other rows show Use only when owned (isLock 1).
    /// </summary>
    private void ResetSkin(int _index) {
        Transform target;
        if (_index == 0)
            target = normalSkin.transform;
        else
            target = skinDic[_index].transform;
        GameObject inused = target.Find("Image_Used").gameObject;
        GameObject useBtn = target.Find("Button_Use").gameObject;
        SkinIsLock skinIsLock = target.GetComponent<SkinIsLock>();

        if (GameDataManager.SkinIndex == _index) {
            target.Find("Image_Used").SetActive(true);
            inused.SetActive(true);
            useBtn.SetActive(false);
        }
        else {
            inused.SetActive(false);
            if (skinIsLock.isLock == 1)
                useBtn.SetActive(true);
            target.Find("Image_Used").SetActive(false);
        }
    }
    /// <summary>
    /// 购买皮肤
    /// </summary>
    private void BuySkins(int _index) {
        int MoneyNum = GameStaticDataManager.GetSkinDataBaseIndex(_index).MoneyNum;
        Transform target;
        if (_index == 0)
            target = normalSkin.transform;
        else
            target = skinDic[_index].transform;
        // Without enough gold, the lock image's Animation plays and nothing else changes.
        if (GameDataManager.PlayerGoldNum >= MoneyNum) {
            SkinIsLock skinIsLock = target.GetComponent<SkinIsLock>();
            skinIsLock.isLock = 1;
            Image lockImage = target.Find("Image_Lock").GetComponent<Image>();
            // The ownership list is rebuilt from scratch with one isLock per skinDic row, to match
            // the Index - 1 lookup in Awake.
            GameDataManager.SkinIndexs.Clear();
            foreach (var item in skinDic.Keys) {
                SkinIsLock t = skinDic[item].transform.GetComponent<SkinIsLock>();
                GameDataManager.SkinIndexs.Add(t.isLock);
                Singleton<GamePlayerPrefsManager>.Instance.SaveSkinData(GameDataManager.SkinIndexs);
            }
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("Subscribe", 1);
            Debug.Log(target);
            GameObject Money = target.Find("Money").gameObject;
            GameObject Use = target.Find("Button_Use").gameObject;
            // The lock grows to 1.5 times its size, fades to transparent over one second, and
            // LockOn then hides it; the buttons and gold below change at once and don't wait for
            // the sequence.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(lockImage.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), Twenty48Data.IntervalTime))
                .Append(lockImage.DOColor(new Color(0f, 0f, 0f, 0f), 1))
                .AppendCallback(delegate () { LockOn(lockImage, Money, Use); });
            Use.SetActive(true);
            Money.SetActive(false);
            // For example, 500 gold and a price of 300 leave 200, which is saved straight away.
            GameDataManager.PlayerGoldNum = GameDataManager.PlayerGoldNum - MoneyNum;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);
        }
        else {
            Animation Ani = target.Find("Image_Lock").GetComponent<Animation>();
            Ani.Play();
        }
    }

    private void LockOn(Image Lock, GameObject Money, GameObject Use) {
        Lock.transform.SetActive(false);
    }
}
