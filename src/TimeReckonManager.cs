/*
 * Adds a new TimeReckon component to the given object and returns it.
 */
using UnityEngine;

public class TimeReckonManager {

    public TimeReckon CreateTimeReckon(GameObject go) {
        return go.AddComponent<TimeReckon>();
    }
}
