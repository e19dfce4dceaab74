/// <summary>
/// Base of the game's own objects; pages are made as GoCtrl.
/// </summary>
public class BaseObject : UnityEngine.Object {
    public ObjectEnum ObjType;
}
