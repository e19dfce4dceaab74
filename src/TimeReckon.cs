/*
 * Adds up frame time and fires each once per elapsed interval until count runs out, then end once;
 * StartTimerForPreMoment arms it and resets the clock to zero.
 */
using System;
using UnityEngine;

/// <summary>
/// Runs an action once every interval, count times, then the end action.
/// </summary>
public class TimeReckon : MonoBehaviour {

    private int count;
    private float interval;
    private float time;
    private Action each;
    private Action end;

    public void StartTimerForPreMoment(int _count, float _interval, Action _each, Action _end) {
        count = _count;
        interval = _interval;
        time = 0;
        each = _each;
        end = _end;
    }

    void Update() {
        if (count <= 0) {
            return;
        }
        time += Time.deltaTime;
        // A long frame can fire several times: with interval 0.3, a 0.7-second frame fires twice
        // and keeps 0.1 for the next.
        while (count > 0 && time >= interval) {
            time -= interval;
            count--;
            each();
            if (count == 0) {
                end();
            }
        }
    }
}
