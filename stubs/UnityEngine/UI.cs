// Stand-in for Unity's UI and DOTween: buttons with their click events, texts, images, and tweens
// that change their value over the frames of their seconds, then complete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke() {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI {
    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent();

        // A clone has listeners of its own.
        internal override void OnCopy() => onClick = new UnityEvent();
    }

    public class Text : Behaviour {
        public string text = "";
    }

    public class Image : Behaviour {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace DG.Tweening {
    public delegate void TweenCallback();

    public class Tween {
        public TweenCallback onComplete;
        internal bool killed;
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;

        // begin reads the start value when the tween starts and gives the setter of its progress.
        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin) {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.active.Add(this);
        }

        // False once it has completed, or stopped because its target is destroyed.
        internal virtual bool Step(float seconds) {
            if (target is not null && target == null) {
                killed = true;
                return false;
            }
            apply ??= begin();
            elapsed += seconds;
            float progress = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            // Progress goes in straight, so every tween here is linear, unlike DOTween, whose
            // default ease is OutQuad.
            apply(progress);
            if (progress < 1) return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public class Sequence : Tween {
        readonly List<Tween> tweens = new List<Tween>();

        internal Sequence() : base(null, 0, null) { }

        public Sequence Append(Tween tween) {
            DOTween.active.Remove(tween);
            tweens.Add(tween);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => Append(new Tween(null, 0, () => p => { }) { onComplete = callback });

        internal override bool Step(float seconds) {
            // Time left over when a tween finishes is not passed on: the next one starts with zero
            // seconds, unlike DOTween's timeline.
            for (; tweens.Count > 0; seconds = 0) {
                if (tweens[0].Step(seconds)) return true;
                if (tweens[0].killed) return false;
                tweens.RemoveAt(0);
            }
            onComplete?.Invoke();
            return false;
        }
    }

    public static class DOTween {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        internal static void Step(float seconds) {
            foreach (Tween tween in active.ToArray()) if (!tween.Step(seconds)) active.Remove(tween);
        }
    }

    public static class ShortcutExtensions {
        public static Tween DOScale(this Transform target, Vector3 to, float duration) =>
            new Tween(target, duration, () => { Vector3 from = target.localScale; return p => target.localScale = Vector3.Lerp(from, to, p); });

        /// <summary>
        /// snapping is ignored here; DOTween rounds the values to whole numbers when it is true.
        /// </summary>
        public static Tween DOLocalMove(this Transform target, Vector3 to, float duration, bool snapping = false) =>
            new Tween(target, duration, () => { Vector3 from = target.localPosition; return p => target.localPosition = Vector3.Lerp(from, to, p); });

        public static Tween DOColor(this Image target, Color to, float duration) =>
            new Tween(target, duration, () => { Color from = target.color; return p => target.color = Color.Lerp(from, to, p); });
    }
}
