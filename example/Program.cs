// The host's part: does what the Unity player does for this phone game. It starts GameLogic, runs
// frames, and reads commands a line: "click N" taps button N of the last screen, "wait S" runs S
// seconds of frames. After each it prints the screen: the shown pages' active objects.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

const float frame = 1f / 30;
List<Button> buttons = new List<Button>();

new GameObject("GameLogic").AddComponent<GameLogic>();
Run(1);
string line;
while ((line = Console.ReadLine()) != null) {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && words[0] == "click" && int.TryParse(words[1], out int n) && n >= 1 && n <= buttons.Count) {
        Button button = buttons[n - 1];
        // As Unity's event system: only an active, enabled button takes the tap.
        if (button != null && button.gameObject.activeInHierarchy && button.enabled) button.onClick.Invoke();
        else Console.WriteLine("button " + n + " is not active and enabled: nothing happens");
        Run(1);
    }
    else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds)) Run(seconds);
    else Console.WriteLine("commands: click N (N from 1 to " + buttons.Count + "), wait S");
}

void Run(float seconds) {
    for (float t = 0; t < seconds - frame / 2; t += frame) Engine.Frame(frame);
    buttons.Clear();
    Console.WriteLine("---- screen ----");
    Transform root = UIManager.Instance.normalRoot;
    for (int i = 0; i < root.childCount; i++) Print(root.GetChild(i), 0);
}

void Print(Transform target, int depth) {
    if (!target.gameObject.activeSelf) return;
    string text = new string(' ', depth * 2) + target.name;
    Text label = target.GetComponent<Text>();
    if (label != null) text += " \"" + label.text + "\"";
    Image image = target.GetComponent<Image>();
    if (image != null) text += " image:" + (image.sprite == null ? "none" : image.sprite.name);
    Button button = target.GetComponent<Button>();
    if (button != null) {
        buttons.Add(button);
        text += " [button " + buttons.Count + (button.enabled ? "]" : ", disabled]");
    }
    Console.WriteLine(text);
    for (int i = 0; i < target.childCount; i++) Print(target.GetChild(i), depth + 1);
}
