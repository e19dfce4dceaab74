/*
 * Base for pages that UIManager shows and hides: Show creates the page's GameObject from the
 * prefab named by PrefabPathName, parents it under the manager's root, then runs a fixed sequence
 * of hooks that subclasses override. Awake runs only when a new instance is created, while
 * PopNode, Active, Refresh, Start and the enable animation run on every Show. Hide plays disable
 * animations and destroys the GameObject in their completion callback, so teardown can finish
 * after the call returns. The protected helpers toggle child objects and play named animations,
 * and run a supplied callback at once whenever no animator is found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// UI界面基类
/// </summary>
public class BaseUIPage : BaseObject {

	public object data;//外传参数

	public Action<string, Action<UnityEngine.Object>> delegateAsyncLoadUI;
	public bool isAsyncUI;

	/// <summary>
	/// Set by Active and cleared only when Hide's disable animations complete, so isActive reports
	/// true for the whole time a page is animating out.
	/// </summary>
	private bool isActived;

	public UIPageType type;
	public UIPageMode mode;
	public UIPageCollider collider;

	public BaseUIPage() {
        ObjType = ObjectEnum.GoCtrl;
    }

	public BaseUIPage(UIPageType _type,UIPageMode _mod,UIPageCollider _col){
		type = _type;
		mode = _mod;
		collider = _col;//默认不带collider组件

		ObjType = ObjectEnum.GoCtrl;
	}

	public GameObject gameobject {get;private set;}

    public Transform transform { get; private set; }

    public RectTransform rectTransform { get; private set; }

	/// <summary>
	/// An empty result makes Show skip instantiation, so the page must already have a gameobject
	/// assigned.
	/// </summary>
	protected virtual string PrefabPathName(){
		return string.Empty;
	}

	public bool isActive(){
		bool isNormalShown = gameobject!=null && gameobject.activeSelf;
		return isNormalShown || isActived;
	}

    #region 页面基础控制

	public virtual void Show(){

		// Instantiation happens only while gameobject is null, which is the state Destroy leaves,
		// so after Destroy the next Show builds a fresh copy and Awake runs again.
		if(gameobject==null && !string.IsNullOrEmpty(PrefabPathName())){
			gameobject = GameObject.Instantiate(Resources.Load<GameObject>(PrefabPathName()));
			transform = this.gameobject.transform;
			// rectTransform is assigned before AnchorUIGameObject, which checks it to choose
			// between saving anchored position and size or plain local position.
			rectTransform = this.gameobject.GetComponent<RectTransform>();

			if (gameobject == null) {
				Debug.LogError("[UI] Cant sync load your ui prefab.");
				return;
			}

			AnchorUIGameObject(gameobject);
			Awake();
			isAsyncUI = false;
		}
		// Everything from here runs on every Show, so subclass Start and Refresh can be called
		// again on a page that is already built.
		UIManager.Instance.PopNode(this);
		Active();
		Refresh();
		Start();
		DoEnableAnimation();
	}

	internal bool CheckIfNeedBack()
	{
       if(mode == UIPageMode.NeedBack){
			return true;
	   }
	   return false;
	}

	public virtual void Show(Action callback){
     
	}

	IEnumerator AsyncShow(Action callback){
		yield return null;
	}

    protected void AnchorUIGameObject(GameObject ui){
		if(UIManager.Instance == null || ui==null){
			return;
		}
		this.gameobject = ui;
		transform = ui.transform;

		// Local layout is captured before reparenting and written back after it, because SetParent
		// keeps world position by default and would otherwise change the prefab's own position,
		// size and scale.
		Vector3 pos = Vector3.zero;
		Vector2 sizeDelta = Vector2.zero;
		Vector3 scale = Vector3.one;

		if(rectTransform!=null){
			pos = ui.GetComponent<RectTransform>().anchoredPosition;
			sizeDelta = ui.GetComponent<RectTransform>().sizeDelta;
			scale = ui.GetComponent<RectTransform>().localScale;
		}else{
			pos = ui.transform.localPosition;
			scale = ui.transform.localScale;
		}

	    // Only Normal and BackGround pages move under normalRoot; other types keep the parent they
	    // were instantiated with.
	    if(type == UIPageType.Normal || type == UIPageType.BackGround)
		ui.transform.SetParent(UIManager.Instance.normalRoot);

		if(ui.GetComponent<RectTransform>()!=null){
			ui.GetComponent<RectTransform>().anchoredPosition = pos;
			ui.GetComponent<RectTransform>().sizeDelta = sizeDelta;
			ui.GetComponent<RectTransform>().localScale = scale;
		}else{
			ui.transform.localPosition = pos;
			ui.transform.localScale = scale;
		}
	}

	protected virtual void Active(){
	
		gameobject.SetActive(true);
		isActived = true;
	}

	public virtual void Refresh(){

	}

	protected virtual void Awake(){

	}

	protected virtual void Start(){

	}

	protected virtual void DoEnableAnimation(){
		UIPageAnimator[] ans = this.transform.GetComponentsInChildren<UIPageAnimator>();
		if(ans==null || ans.Length==0){
			return;
		}
		foreach (var item in ans) {
			item.RunAnimation(UIEDAnimatorData.AniType.Enable,null);
		}
	}

	public virtual void Update(){
		
	}

	protected virtual void DoDisableAnimation(Action _action){
	
		UIPageAnimator[] ans = this.transform.GetComponentsInChildren<UIPageAnimator>();
		if(ans==null || ans.Length==0){
			_action();
			return;
		}
		foreach (var item in ans) {
			// Only the first animator (the root's, where it has one) gets the completion callback, so
			// Hide's cleanup runs once.
			if(item == ans[0]){
				item.RunAnimation(UIEDAnimatorData.AniType.Disable,_action);
			}else{
				item.RunAnimation(UIEDAnimatorData.AniType.Disable,null);
			}
		}
	}

    /// <summary>
    /// The GameObject is destroyed, and data and the active flag cleared, when the first animator
    /// reports completion, or synchronously when the page has no UIPageAnimator.
    /// </summary>
    public virtual void Hide(){
		DoDisableAnimation(()=>{

		GameObject.Destroy(gameobject);
		isActived = false;
		data = null;
		});
	}

	protected virtual void OnDestroy(){

	}

	/// <summary>
	/// Drops the references without destroying the GameObject.
	/// </summary>
	public void Destroy(){
		OnDestroy();
		gameobject = null;
		transform = null;
	}

	#endregion

	#region 控件类/动画相关
	/// <summary>
	/// The defaults hide the target; if it is already in the requested state, only the callback
	/// runs.
	/// </summary>
	protected void SetTargetActive(GameObject _target,bool _active = false,Action _action = null){
		if(_target == null){
			return;
		}

		if(_target.activeSelf == _active){
			ImplementAction(_action);
			return;
		}

		// The target is enabled before the search because GetComponentsInChildren without
		// includeInactive skips inactive objects and would find no animators.
		if(_active){
			_target.SetActive(_active);
			UITriggerAnimator[] ans = _target.transform.GetComponentsInChildren<UITriggerAnimator>();
			if(ans==null || ans.Length==0){
				ImplementAction(_action);
				return;
			}
			foreach (var item in ans) {
				// Only the target's trigger animators run, and only the first gets the callback, so
				// it fires once.
				item.RunAnimation(UIEDAnimatorData.AniType.Enable,item == ans[0] ? _action : null);	
			}
		}else{
			// When hiding, animators are collected while the target is still active, and
			// SetActive(false) waits until the first animator's Disable animation completes;
			// combining with + gives just the SetActive lambda when _action is null, so the target
			// still gets hidden.
			UITriggerAnimator[] ans = _target.transform.GetComponentsInChildren<UITriggerAnimator>();
			if(ans==null || ans.Length==0){
				ImplementAction(_action);
				_target.SetActive(_active);
				return;
			}
			foreach (var item in ans) {
				// As without animators: the callback runs, then the target is hidden.
				item.RunAnimation(UIEDAnimatorData.AniType.Disable,
				item == ans[0] ? _action + (() => _target.SetActive(_active)) : null);	
			}
		}
	}

	protected void SetTargetActive(Transform _target, bool _active = false, Action _action = null)
    {
		SetTargetActive(_target != null ? _target.gameObject : null, _active, _action);
	}

	protected void ImplementAction(Action _action){
		if (_action != null) {
			_action();
		}
	}

	protected void RunAnimation(Transform _target,string _aniName,Action _action = null){
		RunAnimation(_target.gameObject,_aniName,_action);
	}

	/// <summary>
	/// Looks only on the object itself, not its children; with no UIAnimator the callback runs at
	/// once.
	/// </summary>
	protected void RunAnimation(GameObject _go,string _aniName,Action _action = null){
		UIAnimator anim =  _go.GetComponent<UIAnimator>();
		if(anim == null){
			ImplementAction(_action);
			return;
		}
		anim.RunAnimation(_aniName,_action);
	}
    #endregion
}
