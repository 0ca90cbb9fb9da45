// Stand-in for DOTween (engine plug-in, not available here): local-rotation tweens advanced each frame by a hidden runner.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast }
    public enum Ease { Linear, OutQuad }
    public delegate void TweenCallback();

    public class Tweener
    {
        readonly Transform target;
        readonly Quaternion from, to;
        readonly float duration;
        float elapsed;
        /// <summary>
        /// Defaults to Linear here. DOTween itself gives new tweens OutQuad unless set otherwise.
        /// </summary>
        Ease ease;
        TweenCallback onComplete;

        internal Tweener(Transform target, Quaternion to, float duration)
        {
            this.target = target;
            from = target.localRotation;
            this.to = to;
            this.duration = duration;
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        // True once the tween is over (finished or its target destroyed).
        internal bool Step(float deltaTime)
        {
            if (target == null) return true;
            elapsed += deltaTime;
            bool over = elapsed >= duration - 1e-4f;
            float t = over ? 1 : elapsed / duration;
            if (ease == Ease.OutQuad) t = 1 - (1 - t) * (1 - t);
            target.localRotation = Quaternion.Slerp(from, to, t);
            if (!over) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        static TweenRunner runner;

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            var tween = new Tweener(target, Quaternion.Euler(endValue), duration);
            runner.tweens.Add(tween);
            return tween;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            foreach (var tween in tweens.ToArray())
                if (tween.Step(Time.deltaTime)) tweens.Remove(tween);
        }
    }
}
