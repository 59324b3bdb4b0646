// Stand-in for DOTween (DG.Tweening) as the game uses it: DOScale(...).SetUpdate(...); values are set at once.
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
    }

    public class Tweener : Tween
    {
    }

    public static class ShortcutExtensions
    {
        /// <summary>Sets the end scale at once (nothing is drawn, so no tweening is needed).</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            target.localScale = new Vector3(endValue, endValue, endValue);
            return new Tweener();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return t;
        }
    }
}
