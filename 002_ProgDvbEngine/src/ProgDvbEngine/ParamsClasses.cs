/*
 * Managed copies of engine parameters. CMediaProperties reads a native TMediaProperties2 record at
 * fixed byte offsets, and CBlindScannerStepParams is a plain record for one blind-scan step.
 */
namespace ProgDvbEngine
{
    using BaseTypes;

    public partial class CMediaProperties
    {
        public int m_Width;
        public int m_Height;
        public string m_FrameRate;
        public string m_Ratio;
        public int m_VideoBitrate;
        public int m_AudioBitrare;
        public string m_AudioFormat;
        public string m_VideoFormat;
        public string m_RenderMode;
        public int m_WidthAfterCut;
        public int m_HeightAfterCut;
        public bool m_bVideoPresent;

        /// <summary>
        /// Layout: video-present byte at 0; i32 width at 4 and height at 8; UTF-16 frame rate at 12
        /// and ratio at 0x20; i32 video bitrate at 0x48 and audio bitrate at 0x4c; audio format at
        /// 80 and render mode at 480; i32 width and height after cut at 880 and 0x374; video format
        /// at 0x378. The fields are assigned out of offset order, so go by the offsets, not the
        /// line order, when changing the layout.
        /// </summary>
        internal unsafe CMediaProperties(TMediaProperties2* mt)
        {
            this.m_Width = *((int*) (((byte*) mt) + 4));
            this.m_Height = *((int*) (((byte*) mt) + 8));
            this.m_FrameRate = new string((char*) (((byte*) mt) + 12));
            this.m_Ratio = new string((char*) (((byte*) mt) + 0x20));
            this.m_VideoBitrate = *((int*) (((byte*) mt) + 0x48));
            this.m_AudioBitrare = *((int*) (((byte*) mt) + 0x4c));
            this.m_AudioFormat = new string((char*) (((byte*) mt) + 80));
            this.m_VideoFormat = new string((char*) (((byte*) mt) + 0x378));
            this.m_RenderMode = new string((char*) (((byte*) mt) + 480));
            this.m_WidthAfterCut = *((int*) (((byte*) mt) + 880));
            this.m_HeightAfterCut = *((int*) (((byte*) mt) + 0x374));
            this.m_bVideoPresent = *((byte*) mt) != 0;
        }
    }

    /// <summary>
    /// There is no constructor logic: m_DiseqTreeItem stays null and every number and enum starts
    /// at 0 until set.
    /// </summary>
    public class CBlindScannerStepParams
    {
        public CProviderParams m_DiseqTreeItem;
        public int m_Frequency;
        public bool m_IsVerticalPolarisation;
        public int m_MinSymbolRate;
        public int m_Step;
        public int m_ResultFrequency;
        public int m_ResultNextFrequency;
        public int m_ResultSymbolRate;
        public EModulationValues m_ResultModulation;
        public EFecValues m_ResultFEC;
        public ERollOffValues m_ResultRollOff;
        public EPilotValues m_ResultPilot;

        public CBlindScannerStepParams()
        {
        }
    }
}
