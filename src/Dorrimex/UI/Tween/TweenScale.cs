/*
 * Sets the object's local scale between From and To, moving with the factor that TweenBase's
 * Update passes in.
 */
using UnityEngine;

namespace Dorrimex.UI.Tween
{
    public class TweenScale : TweenBase
    {
        /// <summary>
        /// By default the object grows from zero size to its normal scale.
        /// </summary>
        public Vector3 From = Vector3.zero;
        public Vector3 To = Vector3.one;

        protected override void Apply(float factor)
        {
            transform.localScale = Vector3.Lerp(From, To, factor);
        }
    }
}
