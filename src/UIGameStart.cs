/*
 * Shows the start menu: Awake finds the text fields and wires each button to a UIManager page or a
 * PlatformUtil call. In debug builds the no-ads, rank and praise buttons return before their
 * platform call. Start runs on every Show; it refreshes gold, level and button visibility, then
 * opens the platform Elect view unless in debug. The Elect view is closed again when the skin page
 * opens, on Hide and on OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGameStart : BaseUIPage
{
	 public UIGameStart():base(UIPageType.Normal,UIPageMode.NoHideBackGround,UIPageCollider.None){}
	protected override string PrefabPathName()
	{
		return "Prefabs/UI/Panel_GameStart";
	}

	//金币
	private Text Level;
	private Text Text_Gold_Num;
	//设置按钮
	private Button setBtn;
	//开始按钮
	private Button playBtn;
	//去除广告
	private Button notAdsBtn;
	//排行榜
	private Button rankBtn;
	//点赞按钮
	private Button praiseBtn;
	//皮肤
	private Button skinBtn;

	private string[] msgArr = new string[] { "I am playing BallvsMonster Now,Join us!",
											 "WOW,I Got {0} Scores,Come to Play with me!",
											 "I am the high ranking on the leaderboard of this,Let's play together!"};
	protected override void Awake()
	{
		Level = transform.Find("Anchor_TopLeft/Level/Text_Level").GetComponent<Text>();
		//金币游戏初始化
		Text_Gold_Num = transform.Find("Anchor_TopRight/GoldCoin/Text_GoldCoin").GetComponent<Text>();
		//设置界面
		setBtn = transform.Find("Button_Sitting").GetComponent<Button>();
		setBtn.onClick.AddListener(delegate
		{
			TestExtend.PlayAudio(setBtn);
			CardHelper.btnMove(setBtn);
			UIManager.Instance.ShowPage<UIGameSetting>();
		});

		//开始界面
		playBtn = transform.Find("Button_Start").GetComponent<Button>();
		playBtn.onClick.AddListener(delegate
		{
			TestExtend.PlayAudio(playBtn);
			UIManager.Instance.GetPage<Panel_Background>().SwitchAnim();
			// Turns off the other buttons' Button components so they take no clicks while the
			// background animation runs; EnableTrue turns them back on.
			EnableFalse();
		});

		notAdsBtn = transform.Find("Anchor_Left/Button_NoAds").GetComponent<Button>();
		notAdsBtn.onClick.AddListener(delegate
		{
			TestExtend.PlayAudio(notAdsBtn);

			if(GameLogic.isDebug){
				return;
			}
			PlatformUtil.Instance().OnBuyGoods("bvm_removeads", System.Double.Parse("3.99"), 0);
		});

		//排行榜
		rankBtn = transform.Find("Button_Rank").GetComponent<Button>();
		rankBtn.onClick.AddListener(delegate
		{
			TestExtend.PlayAudio(rankBtn);
			if(GameLogic.isDebug){
				return;
			}
			PlatformUtil.Instance().OnShowRanking();
		});

		//点赞按钮
		praiseBtn = transform.Find("Button_Praise").GetComponent<Button>();
		praiseBtn.onClick.AddListener(delegate
		{
			TestExtend.PlayAudio(praiseBtn);
			if(GameLogic.isDebug){
				return;
			}
			PlatformUtil.Instance().OnGoAppStore();
		});

		//皮肤界面
		skinBtn = transform.Find("Button_Skin").GetComponent<Button>();
		skinBtn.onClick.AddListener(delegate
		{
			TestExtend.PlayAudio(skinBtn);
			PlatformUtil.Instance().OnCloseElect();
			UIManager.Instance.ShowPage<UIGameSkin>();
		});

	}

	protected override void Start(){
		Debug.Log(1);
		TestExtend.SetActive(rankBtn, false);
		// Once the rank button is hidden, the praise button moves to x 0 and keeps its y and z.
		praiseBtn.transform.localPosition = new Vector3(0,praiseBtn.transform.localPosition.y,praiseBtn.transform.localPosition.z);
		// A stored NotAds value of 1 hides the remove-ads button.
		if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds")==1){
			notAdsBtn.gameObject.SetActive(false);
		}
		Text_Gold_Num.text = GameDataManager.PlayerGoldNum.ToString();
		Level.text = "Level "+GameDataManager.Level;

		if(!GameLogic.isDebug){
			// The view is a 400 by 400 square against the right edge; on a 1920 by 1080 screen it
			// starts at x 1520, y 340.
			PlatformUtil.Instance().OnShowElect(Screen.width-400,Screen.height/2-200,400,400);
		}
	}

    private void EnableFalse() {
		setBtn.enabled = false;
		notAdsBtn.enabled = false;
		rankBtn.enabled = false;
		praiseBtn.enabled = false;
		skinBtn.enabled = false;
	}

	public void EnableTrue(){
		setBtn.enabled = true;
		notAdsBtn.enabled = true;
		rankBtn.enabled = true;
		praiseBtn.enabled = true;
		skinBtn.enabled = true;
	}

	//金币实时刷新
	public override void Update()
	{
		// Rewrites the gold text on each Update call, so gold changes show up without any other
		// refresh.
		Text_Gold_Num.text = GameDataManager.PlayerGoldNum.ToString() ;
	}
	//释放资源
	public override void Hide()
    {
		base.Hide();

		// base.Hide runs first, so in debug builds the page still animates out and is destroyed;
		// only the Elect close is skipped.
		if(GameLogic.isDebug){
			return;
		}
		PlatformUtil.Instance().OnCloseElect();
	}  

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(GameLogic.isDebug){
			return;
		}
		PlatformUtil.Instance().OnCloseElect();
	}

}
