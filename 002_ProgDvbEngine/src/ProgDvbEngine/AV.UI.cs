using System;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	/// <summary>
	/// Media properties and the sync record state, as the UI asks for them.
	/// </summary>
	public partial struct AV
	{
		/// <summary>
		/// The media properties of the current graph, or null when the engine gives none.
		/// </summary>
		public static unsafe CMediaProperties GetMediaProperties([MarshalAs(UnmanagedType.U1)] bool playbackRealTimeOnly)
		{
			byte* p = stackalloc byte[sizeof(TMediaProperties2)];
			for (int i = 0; i < sizeof(TMediaProperties2); i++) p[i] = 0;
			if (!Module1.AV_GetMediaProperties(playbackRealTimeOnly, (TMediaProperties2*)p)) return null;
			return new CMediaProperties((TMediaProperties2*)p);
		}

		/// <summary>
		/// The volume and mute last given to the engine (SetVolume2).
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool GetVolume(out int volume, out bool mute)
		{
			int v = 0;
			bool m = false;
			bool ok = Module1.AV_GetVolume(&v, &m);
			volume = v;
			mute = m;
			return ok;
		}

		/// <summary>
		/// Whether all graphs record at once (see SetSyncRecordMode).
		/// TBuffersStatus head: i32 processIdOfEngine@0; u8 perChannelMode@4; u8 isSyncRecord@5;
		/// i32 currentTransponder@8; i32 transponderCount@12 (0: no transponders follow); 16 bytes.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool IsSyncRecording()
		{
			byte* p = stackalloc byte[sizeof(TBuffersStatus)];
			for (int i = 0; i < sizeof(TBuffersStatus); i++) p[i] = 0;
			return Module1.AV_GetBufferInfo((TBuffersStatus*)p) && p[5] != 0;
		}

		/// <summary>
		/// Whether the engine has an audio processor.
		/// SAudioProcessorSettings: u8 present@0; u8 equalizerEnabled@1; u8 spectrumEnabled@2; u8
		/// agcEnabled@3.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool IsAudioProcessorPressent()
		{
			byte* p = stackalloc byte[4];
			p[0] = 0;
			return Module1.AV_AudioProcessor_GetSettings((SAudioProcessorSettings*)p) && p[0] != 0;
		}

		/// <summary>
		/// Switches the current graph to the stream at index of the channel's streams (m_LngStreams).
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool SetChannelSubStream(int index, BaseTypes.Channel ch)
		{
			byte* record = stackalloc byte[BaseTypes.Channel.EngineSize];
			ch.ToEngineFormat(record);
			return Module1.AV_SetChannelSubStream((sbyte)index, (TChannel*)record, 0);
		}
	}
}
