using UnityEngine;

public class SkinIsLock : MonoBehaviour {
    /// <summary>
    /// 0 locked, 1 owned.
    /// </summary>
    public int isLock;
}
