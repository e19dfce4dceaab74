// Stand-in for the game's Android activity (store, ads, analytics, share sheet, toast) and for
// Texture2D: the activity prints each call and calls nothing back, so the store answers unpaid.
using System;
using SkiaSharp;

namespace UnityEngine {
    public class AndroidJavaObject {
        public void Call(string methodName, params object[] args) => Console.WriteLine("[Activity] " + methodName + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) { }

        // The one static that the game reads: UnityPlayer.currentActivity.
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }

    public class Texture2D : Object {
        readonly SKBitmap bitmap;

        public Texture2D(int width, int height) => bitmap = new SKBitmap(width, height);

        // Row 0 is the bottom one, as in Unity, so it is written last.
        public void SetPixel(int x, int y, Color color) => bitmap.SetPixel(x, bitmap.Height - 1 - y, (SKColor)new SKColorF(color.r, color.g, color.b, color.a));

        public byte[] EncodeToPNG() => bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
    }
}
