using System;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	/// <summary>
	/// The equalizer popup's calls: the spectrum and the equalizer bands (and the automatic gain), over
	/// Module1.AV_AudioProcessor_GetSettings/SetSettings, _Spectrum_Get and _Equalizer_GetBands/SetBands.
	/// SAudioProcessorSettings (4 bytes): u8 present@0; u8 equalizerEnabled@1; u8 spectrumEnabled@2; u8 agcEnabled@3.
	/// SEqualizerParameters (44 bytes): i32 preAmp@0; i32 bands[10]@4.
	/// SSpectrumParameters (264 bytes): i32 count@0 (in, at most 64); i32 maxValue@4 (in); i32 values[64]@8 (out).
	/// </summary>
	public partial class AudioProcessor
	{
		const int BandCount = 10;
		const int MaxSpectrumCount = 64;

		/// <summary>
		/// Turns the spectrum on or off and keeps the other audio processor settings.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool ApSpecterEnable([MarshalAs(UnmanagedType.U1)] bool enable)
		{
			return SetSettingsFlag(2, enable);
		}

		/// <summary>
		/// Turns the automatic gain control on or off and keeps the other audio processor settings.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool ApAgcEnable([MarshalAs(UnmanagedType.U1)] bool enable)
		{
			return SetSettingsFlag(3, enable);
		}

		static unsafe bool SetSettingsFlag(int offset, bool enable)
		{
			byte* p = stackalloc byte[sizeof(SAudioProcessorSettings)];
			for (int i = 0; i < sizeof(SAudioProcessorSettings); i++) p[i] = 0;
			if (!Module1.AV_AudioProcessor_GetSettings((SAudioProcessorSettings*)p))
				return false;
			p[offset] = (byte)(enable ? 1 : 0);
			return Module1.AV_AudioProcessor_SetSettings((SAudioProcessorSettings*)p);
		}

		/// <summary>
		/// count spectrum values (at most 64), each up to maxValue; null when the engine gives none
		/// (the spectrum is off).
		/// </summary>
		public static unsafe int[] ApSpecterGetValues(int count, int maxValue)
		{
			int* p = stackalloc int[2 + MaxSpectrumCount];
			for (int i = 0; i < 2 + MaxSpectrumCount; i++) p[i] = 0;
			p[0] = Math.Max(0, Math.Min(count, MaxSpectrumCount));
			p[1] = maxValue;
			if (!Module1.AV_AudioProcessor_Spectrum_Get((SSpectrumParameters*)p))
				return null;
			int[] values = new int[Math.Max(0, Math.Min(p[0], MaxSpectrumCount))];
			for (int i = 0; i < values.Length; i++)
				values[i] = p[2 + i];
			return values;
		}

		/// <summary>
		/// Reads the pre-amplifier and the ten bands the engine's equalizer holds; on failure both
		/// are left as they are.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool Equalizer_GetBands(ref int preAmp, int[] bands)
		{
			int* p = stackalloc int[1 + BandCount];
			if (!Module1.AV_AudioProcessor_Equalizer_GetBands((SEqualizerParameters*)p))
				return false;
			preAmp = p[0];
			for (int i = 0; i < BandCount && i < bands.Length; i++)
				bands[i] = p[1 + i];
			return true;
		}

		/// <summary>
		/// Gives the engine's equalizer the pre-amplifier and the ten bands.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool Equalizer_SetBands(int preAmp, int[] bands)
		{
			int* p = stackalloc int[1 + BandCount];
			p[0] = preAmp;
			for (int i = 0; i < BandCount; i++)
				p[1 + i] = i < bands.Length ? bands[i] : 0;
			return Module1.AV_AudioProcessor_Equalizer_SetBands((SEqualizerParameters*)p);
		}
	}
}
