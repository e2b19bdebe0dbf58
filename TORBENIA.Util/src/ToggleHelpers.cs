using UnityEngine.Events;
using UnityEngine.UI;

namespace TORBENIA.Util
{
    public static class ToggleHelpers
    {
        /// <summary>
        /// Sets the value of toggle silently without raising the onValueChange
        /// </summary>
        /// <param name="toggle">Toggle the method is applied on</param>
        /// <param name="toggleValue">Value to set the toggle to</param>
        public static void SilentValueChange(this Toggle toggle, bool toggleValue)
        {
            Toggle.ToggleEvent temp = toggle.onValueChanged;
            toggle.onValueChanged = new Toggle.ToggleEvent();
            toggle.isOn = toggleValue;
            toggle.onValueChanged = temp;
        }
    }
}
