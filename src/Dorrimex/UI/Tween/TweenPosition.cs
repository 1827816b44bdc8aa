using UnityEngine;

namespace Dorrimex.UI.Tween
{
    /// <summary>
    /// Moves the object's local position from From to To.
    /// </summary>
    public class TweenPosition : TweenBase
    {
        public Vector3 From;
        public Vector3 To;

        protected override void Apply(float factor)
        {
            transform.localPosition = Vector3.Lerp(From, To, factor);
        }
    }
}
