using System.Windows.Controls;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// One equalizer band (or the pre-amplifier) in EqualizerControl: a slider, so the control's
    /// keys move it like any slider.
    /// </summary>
    public class EqualizerBandItem : Slider
    {
    }
}
