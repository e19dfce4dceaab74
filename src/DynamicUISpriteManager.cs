/*
 * Loads a sprite from Resources at Sprites/type/name through one shared static instance.
 */
using UnityEngine;

public class DynamicUISpriteManager {

    public static DynamicUISpriteManager Instance = new DynamicUISpriteManager();

    public Sprite BaseNameAndTypeGetSprite(string type, string name) {
        return Resources.Load<Sprite>("Sprites/" + type + "/" + name);
    }
}
