/*
 * Binds a UI slider to one mixer channel's volume, mapping the slider's range onto 0 to 1 in both
 * directions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorrimex.Sound
{
    [RequireComponent(typeof(Slider))]
    public class SliderVolumeCtrl : MonoBehaviour
    {
        public SfxType Type;

        Slider _slider;

        void Awake()
        {
            _slider = GetComponent<Slider>();
            var sliderEvent = new Slider.SliderEvent();
            sliderEvent.AddListener(_changeVolume);
            // Replacing onValueChanged drops any listeners set in the Inspector.
            _slider.onValueChanged = sliderEvent;
        }

        void OnEnable()
        {
            _slider.value = SfxManager.Ins.GetVolume(Type) * (_slider.maxValue - _slider.minValue) + _slider.minValue;
        }

        void _changeVolume(float volume)
        {
            // With min 0 and max 100, a slider value of 25 gives 0.25.
            volume = (volume - _slider.minValue) / (_slider.maxValue - _slider.minValue);
            SfxManager.Ins.SetVolume(Type, volume);
        }
    }
}
