// Stand-in for DOTween (DG.Tweening): a plain stand-in with the one tween the scripts use. It animates on
// the engine's frames.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Swings localScale by punch and back, fading out over duration; it ends at the starting scale.
        public static void DOPunchScale(this Transform target, Vector3 punch, float duration)
        {
            Vector3 start = target.localScale;
            double t0 = StandInEngine.time;
            StandInEngine.tickers.Add(() =>
            {
                double p = (StandInEngine.time - t0) / duration;
                if (p >= 1.0 || target.destroyed)
                {
                    target.localScale = start;
                    return false;
                }
                target.localScale = start + punch * (float)(Math.Sin(p * Math.PI * 2.0) * (1.0 - p));
                return true;
            });
        }
    }
}
