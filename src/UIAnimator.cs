using System;
using UnityEngine;

/// <summary>
/// Plays the named clip on the object's Animation, then runs the action.
/// </summary>
public class UIAnimator : MonoBehaviour {

    public void RunAnimation(string name, Action action) {
        GetComponent<Animation>().Play(name);
        if (action != null) {
            action();
        }
    }
}
