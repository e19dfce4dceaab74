using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one page object per page type under normalRoot, the back stack, and runs shown pages' Update.
/// </summary>
public class UIManager : MonoBehaviour {

    public static UIManager Instance;

    public Transform normalRoot;

    private Dictionary<Type, BaseUIPage> pages = new Dictionary<Type, BaseUIPage>();
    private List<BaseUIPage> backStack = new List<BaseUIPage>();

    void Awake() {
        Instance = this;
        normalRoot = new GameObject("NormalRoot").transform;
        normalRoot.SetParent(transform);
    }

    public void ShowPage<T>() where T : BaseUIPage, new() {
        T page = GetPage<T>();
        if (page == null) {
            page = new T();
            pages[typeof(T)] = page;
        }
        page.Show();
    }

    public T GetPage<T>() where T : BaseUIPage {
        BaseUIPage page;
        pages.TryGetValue(typeof(T), out page);
        return page as T;
    }

    public void ClosePage<T>() where T : BaseUIPage {
        T page = GetPage<T>();
        if (page == null) {
            return;
        }
        page.Hide();
        backStack.Remove(page);
    }

    /// <summary>
    /// A page that needs back goes to the top of the back stack.
    /// </summary>
    public void PopNode(BaseUIPage page) {
        if (!page.CheckIfNeedBack()) {
            return;
        }
        backStack.Remove(page);
        backStack.Add(page);
    }

    void Update() {
        foreach (BaseUIPage page in new List<BaseUIPage>(pages.Values)) {
            if (page.isActive()) {
                page.Update();
            }
        }
    }
}
