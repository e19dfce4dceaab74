/*
 * Bridges game code to methods on the native Android activity. Instance() lazily builds the single
 * object and, on Android, captures Unity's current activity; the other methods invoke Java methods
 * on it by name, passing their arguments through. Sharing first writes a PNG to persistent storage
 * and then sends its path. Instance() must run before any bridge call.
 */
using System.IO;
using UnityEngine;

public class PlatformUtil
{
    /// <summary>
    /// Current activity, set in Instance() only when the platform is Android; it stays null on any
    /// other platform.
    /// </summary>
    private static AndroidJavaObject _jobj;
    private static PlatformUtil _instance;

    private PlatformUtil()
    {
        
    }

    public static PlatformUtil Instance()
    {
        if (_instance == null)
        {
            _instance = new PlatformUtil();
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _jobj = jcls.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        return _instance;
    }

    public void OnNativeShare(string _content, Texture2D _texture2D)
    {
        // The PNG is written under a fixed file name, so each share overwrites the previous image,
        // and the Java side receives only the file path.
        var _fileData = _texture2D.EncodeToPNG();
        var _filePath = Application.persistentDataPath + "/ZombieRush.png";
        File.WriteAllBytes(_filePath, _fileData);
        _jobj.Call("nativeShare", _content, _filePath);
    }

    public void OnStarAppraise()
    {
    }

    public void OnShowRanking()
    {
    }

    public void OnUploadGameCenter(string _id, int _score)
    {
    }

    public void OnRestoreIAP(string _id)
    {
        _jobj.Call("onRestoreIAP", _id);
    }

    public void OnBuyGoods(string _id, double _price, int _product)
    {
        _jobj.Call("onBuyGoods", _id, _price, _product);
    }

    public void OnPurchase(string _id, double _price)
    {
        _jobj.Call("onPurchase", _id, _price);
    }

    public void OnTDEvent(string _id)
    {
        _jobj.Call("setTdEvent", _id);
    }

    public void OnTDLevel(int _level)
    {
        _jobj.Call("setTdLevel", _level);
    }

    public void OnShowAdBanner()
    {
        _jobj.Call("showAdBanner");
    }

    public void OnCloseAdBanner()
    {
        _jobj.Call("closeAdBanner");
    }

    public void OnShowAdRewarded(string _type)
    {
        _jobj.Call("showAdRewardedVideo", _type);
    }
    
    public void OnShowAdInterstitial(string _type)
    {
        _jobj.Call("showAdInterstitial", _type);
    }

    public void OnShowElect(int x, int y, int w, int h)
    {
        // The rectangle goes across as four separate ints in x, y, w, h order.
        _jobj.Call("showElect", x, y, w, h);
    }

    public void OnCloseElect()
    {
        _jobj.Call("closeElect");
    }

    public void OnGoAppStore()
    {
        // Opens a fixed store page through Unity rather than the Java bridge, so this call does
        // not use the captured activity.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.seldeno.bvm");
    }

    public void OnShowToast()
    {
        _jobj.Call("showToast", "this is unity");
    }
    
    public void OnShowISRewarded(string _type)
    {
    }
}
