using UnityEngine;

namespace Dorrimex.UI.Tween
{
    /// <summary>
    /// Turns the object's euler angles from From to To; with Loop it keeps turning.
    /// </summary>
    public class TweenRotation : TweenBase
    {
        public Vector3 From = Vector3.zero;
        public Vector3 To = new Vector3(0, 0, 360);

        protected override void Apply(float factor)
        {
            transform.localEulerAngles = Vector3.Lerp(From, To, factor);
        }
    }
}
