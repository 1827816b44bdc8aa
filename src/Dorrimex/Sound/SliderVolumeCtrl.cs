using UnityEngine;
using UnityEngine.UI;

namespace Dorrimex.Sound
{
    [RequireComponent(typeof(Slider))]
    public class SliderVolumeCtrl : MonoBehaviour
    {
        public SfxType Type;

        Slider _silder;

        /// <summary>
        /// A new event object replaces the slider's own event, so listeners set in the Inspector
        /// are dropped.
        /// </summary>
        void Awake()
        {
            _silder = GetComponent<Slider>();
            var sliderEvent = new Slider.SliderEvent();
            UnityEngine.Events.UnityAction<float> onChange = _chanageVolume;
            sliderEvent.AddListener(onChange);
            _silder.onValueChanged = sliderEvent;
        }

        void OnEnable()
        {
            // Maps the 0–1 mixer volume onto the slider range, so with min 0 and max 100 a volume
            // of 0.5 gives 50. Setting value fires the listener, which writes the same volume
            // back.
            var value = SfxManager.Ins.GetVolume(Type) * (_silder.maxValue - _silder.minValue) + _silder.minValue;
            _silder.value = value;
        }

        void _chanageVolume(float volume)
        {
            // The inverse mapping. The slider's min and max must differ.
            volume = (volume - _silder.minValue) / (_silder.maxValue - _silder.minValue);
            SfxManager.Ins.SetVolume(Type, volume);
        }
    }
}
