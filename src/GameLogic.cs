using UnityEngine;

/// <summary>
/// The start: loads the saved data, adds the UIManager, then shows the background and the start page.
/// </summary>
public class GameLogic : MonoBehaviour {

    /// <summary>
    /// In debug the pages grant gems without the store; it stays false.
    /// </summary>
    public static bool isDebug;

    void Awake() {
        GameDataManager.LoadData();
        gameObject.AddComponent<UIManager>();
    }

    void Start() {
        UIManager.Instance.ShowPage<Panel_Background>();
        UIManager.Instance.ShowPage<UIGameStart>();
    }
}
