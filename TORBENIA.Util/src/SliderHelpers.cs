using UnityEngine.Events;
using UnityEngine.UI;

namespace TORBENIA.Util
{
    public static class SliderHelpers
    {
        /// <summary>
        /// Sets the value of slider silently without raising the onValueChange
        /// </summary>
        /// <param name="slider">Slider the method is applied on</param>
        /// <param name="sliderValue">Value to set the slider to</param>
        public static void SilentValueChange(this Slider slider, float sliderValue)
        {
            // The listeners are swapped out for an empty event while the value is set, then put
            // back, so nothing added during the call is kept.
            Slider.SliderEvent temp = slider.onValueChanged;
            slider.onValueChanged = new Slider.SliderEvent();
            slider.value = sliderValue;
            slider.onValueChanged = temp;
        }
    }
}
