using UnityEngine;

public static class GameObjectPool {

    /// <summary>
    /// A new instance of the prefab at path under parent.
    /// </summary>
    public static GameObject Get(string path, GameObject parent) {
        return Object.Instantiate(Resources.Load<GameObject>(path), parent.transform);
    }
}
