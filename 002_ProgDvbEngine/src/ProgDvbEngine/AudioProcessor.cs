/*
 * Settings holds four audio-processor feature flags; Equalizer and Spectrum declare no members in
 * this part.
 */
namespace ProgDvbEngine
{
    public partial class AudioProcessor
    {
        public class Equalizer
        {
        }

        public class Settings
        {
            public bool bIsPressent;
            public bool bEqualizerEnabled;
            public bool bSpectrumEnabled;
            public bool bAgcEnabled;
        }

        public class Spectrum
        {
        }
    }
}
