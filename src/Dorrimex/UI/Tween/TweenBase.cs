using UnityEngine;

namespace Dorrimex.UI.Tween
{
    /// <summary>
    /// Moves a value of its object from From to To over Duration seconds, after StartDelay (read
    /// while waiting, so it may be set after Restart). Tag names the tween for its owner.
    /// </summary>
    public abstract class TweenBase : MonoBehaviour
    {
        public string Tag;
        public float StartDelay;
        public float Duration = 0.3f;
        public bool Loop;

        private float _time;
        private bool _playing;

        /// <summary>
        /// Puts the value back to From and the clock to the start.
        /// </summary>
        public void SetStart()
        {
            _time = 0;
            Apply(0);
        }

        public void Restart()
        {
            _time = 0;
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }

        public void Update()
        {
            if (!_playing)
            {
                return;
            }
            _time += Time.deltaTime;
            var t = _time - StartDelay;
            if (t < 0)
            {
                return;
            }
            var factor = Duration > 0 ? t / Duration : 1;
            if (factor >= 1)
            {
                if (Loop)
                {
                    _time -= Duration;
                    factor -= 1;
                }
                else
                {
                    factor = 1;
                    _playing = false;
                }
            }
            Apply(factor);
        }

        protected abstract void Apply(float factor);
    }
}
