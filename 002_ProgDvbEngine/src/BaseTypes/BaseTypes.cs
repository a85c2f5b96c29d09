using System;
using System.Collections.Generic;

namespace BaseTypes
{
	/// <summary>
	/// Tuner type of a device. The engine keeps it in one byte.
	/// </summary>
	public enum ETunerTypes : byte
	{
		Unknown = 0,
		ett_Satellite = 1,
		ett_Cable = 2,
		ett_Terrestrial = 3,
		ett_ATSC = 4,
		ett_Analog = 5,
		ett_IPTV = 6,
		SPTV = 7,
	}

	public enum EModulationValues : sbyte { Auto = -1, QPSK = 0, PSK8 = 1, QAM16 = 2, QAM32 = 3, QAM64 = 4, QAM128 = 5, QAM256 = 6, APSK16 = 7, APSK32 = 8 }
	public enum EFecValues : sbyte { Auto = -1, F1_2 = 0, F2_3 = 1, F3_4 = 2, F5_6 = 3, F7_8 = 4, F8_9 = 5, F3_5 = 6, F4_5 = 7, F9_10 = 8 }
	public enum ERollOffValues : sbyte { Auto = -1, R35 = 0, R25 = 1, R20 = 2 }
	public enum EPilotValues : sbyte { Auto = -1, Off = 0, On = 1 }

	/// <summary>
	/// Video ratio, letterbox and 3D format as the engine keeps them (one byte each).
	/// </summary>
	public enum ERatio : sbyte { Unknown = -1, Auto = 0, r_4x3 = 1, r_16x9 = 2, r_16x10 = 3, Free = 4 }

	/// <summary>
	/// A video ratio as the UI names it: x:y, the automatic one (Unknow) or the free one.
	/// </summary>
	public class Ratio
	{
		public ERatio Value;

		public Ratio(ERatio value) { Value = value; }

		public Ratio(int x, int y)
		{
			Value = x == 4 && y == 3 ? ERatio.r_4x3 : x == 16 && y == 9 ? ERatio.r_16x9 : x == 16 && y == 10 ? ERatio.r_16x10 : ERatio.Free;
		}

		public static Ratio Unknow() { return new Ratio(ERatio.Auto); }

		public static Ratio FreeRatio() { return new Ratio(ERatio.Free); }
	}
	public enum ELetterBox : sbyte { None = 0, r_4x3 = 1, r_16x9 = 2, r_16x10 = 3, SuperZoom = 4 }
	public enum E3DFormat : byte { None = 0, SBS_HalfWidth = 1, SBS_FullWidth = 2, TopBottom_HalfHeight = 3, TopBottom_FullHeight = 4 }

	public enum EChannelType : byte
	{
		Invalid = 0,
		TV = 1,
		Tv = TV,
		Radio = 2,
		Other = 3,
		URL = 4,
		ctDigital = 5,
	}

	public enum EStreamTypes : byte { Unknown = 0, Video = 1, Audio = 2, Subtitles = 3, Teletext = 4 }

	public struct S2ExtParams
	{
		public uint Value;
	}

	/// <summary>
	/// Hands engine events to the host's thread. The host (the UI's main window) implements it.
	/// </summary>
	public interface ISyncController
	{
		void SyncController_BeginInvoke(Delegate method, object[] args);
		void SyncController_Invoke(Delegate method, object[] args);
		object SyncController_Invoke2(Delegate method, object[] args);
	}

	/// <summary>
	/// A device: the engine form is 13 bytes, packed: u64 DllID, u32 SubID, u8 tuner type.
	/// </summary>
	public struct DeviceID
	{
		public const int EngineSize = 13;

		public ulong m_DllID;
		public uint m_SubID;
		public ETunerTypes m_Type;

		public unsafe DeviceID(void* p) : this() { FromEngineFormat(p); }

		public static DeviceID Empty() { return new DeviceID(); }

		/// <summary>
		/// 0 for the same device; otherwise the sign of the first difference.
		/// </summary>
		public int Compare(DeviceID id)
		{
			int r = m_DllID.CompareTo(id.m_DllID);
			if (r == 0) r = m_SubID.CompareTo(id.m_SubID);
			if (r == 0) r = m_Type.CompareTo(id.m_Type);
			return r;
		}

		public unsafe void FromEngineFormat(void* p)
		{
			byte* b = (byte*)p;
			m_DllID = *(ulong*)b;
			m_SubID = *(uint*)(b + 8);
			m_Type = (ETunerTypes)b[12];
		}

		public unsafe void ToEngineFormat(void* p)
		{
			byte* b = (byte*)p;
			*(ulong*)b = m_DllID;
			*(uint*)(b + 8) = m_SubID;
			b[12] = (byte)m_Type;
		}
	}

	/// <summary>
	/// A channel's identity. The engine form (TChannelIdEx) is 32 bytes, packed:
	/// DeviceID@0 (13), u16 SID@13, u16 TID@15, u16 NID@17, i32 frequency@19, rest zero.
	/// </summary>
	public struct ChannelID
	{
		public const int EngineSize = 32;

		public DeviceID m_DevID;
		public int m_SID;
		public int m_TID;
		public int m_NID;
		public int m_Frequency;

		public unsafe ChannelID(void* p) : this() { FromEngineFormat(p); }

		public unsafe void FromEngineFormat(void* p)
		{
			byte* b = (byte*)p;
			m_DevID.FromEngineFormat(b);
			m_SID = *(ushort*)(b + 13);
			m_TID = *(ushort*)(b + 15);
			m_NID = *(ushort*)(b + 17);
			m_Frequency = *(int*)(b + 19);
		}

		public unsafe void ToEngineFormat(void* p)
		{
			byte* b = (byte*)p;
			for (int i = 0; i < EngineSize; i++) b[i] = 0;
			m_DevID.ToEngineFormat(b);
			*(ushort*)(b + 13) = (ushort)m_SID;
			*(ushort*)(b + 15) = (ushort)m_TID;
			*(ushort*)(b + 17) = (ushort)m_NID;
			*(int*)(b + 19) = m_Frequency;
		}

		/// <summary>
		/// 0 when both name the same service on the same device, transport and network; otherwise
		/// the sign of the first difference.
		/// </summary>
		public int CompareIDes(ChannelID id)
		{
			int r = m_DevID.m_DllID.CompareTo(id.m_DevID.m_DllID);
			if (r == 0) r = m_DevID.m_SubID.CompareTo(id.m_DevID.m_SubID);
			if (r == 0) r = m_SID.CompareTo(id.m_SID);
			if (r == 0) r = m_TID.CompareTo(id.m_TID);
			if (r == 0) r = m_NID.CompareTo(id.m_NID);
			return r;
		}

		/// <summary>
		/// True when no channel is named: the ID equals the blank one.
		/// </summary>
		public bool IsEmpty()
		{
			return CompareIDes(new ChannelID()) == 0;
		}

		/// <summary>
		/// Takes the device, service and frequency from the channel and the transport and network
		/// IDs from the values given.
		/// </summary>
		public void SetFromChannel(Channel ch, int tid, int nid)
		{
			m_DevID = ch.m_ID.m_DevID;
			m_SID = ch.m_SID;
			m_Frequency = ch.m_Frequency;
			m_TID = tid;
			m_NID = nid;
		}
	}

	/// <summary>
	/// One audio, subtitle or teletext stream of a channel.
	/// </summary>
	public class LngStream
	{
		public int m_Pid;
		public EStreamTypes m_StreamType;
		public string m_Language;
	}

	/// <summary>
	/// A channel. The engine record (TChannel) is 1926 bytes, packed:
	/// i32 frequency@0; u16 SID@4 (0 = empty record); u16 NID@6; u16 TID@8; u16 PMT PID@10;
	/// ChannelID@12 (32); w[200] caption@44; w[200] provider@444; i32 number@844;
	/// u8 type@848; u8 tuner type@849; s8 ratio@850; s8 letterbox@851; u8 3D format@852;
	/// u8 stream count@853; 32 streams@854 of {u16 PID, u8 type, w[5] language} (13 each);
	/// u16 audio PID@1270 (the audio stream the engine plays, set by AV_SetChannelSubStream).
	/// </summary>
	public class Channel
	{
		public const int EngineSize = 1926;
		const int CaptionOffset = 44, ProviderOffset = 444, TextLength = 200, StreamsOffset = 854, StreamSize = 13, MaxStreams = 32, AudioPidOffset = 1270;

		public ChannelID m_ID;
		public int m_Frequency;
		public int m_SID;
		public int m_NID;
		public int m_TID;
		public int m_PmtPid;
		public string m_Caption = string.Empty;
		public string m_Provider = string.Empty;
		public int m_ChannelNumber;
		public EChannelType m_ChannelType;
		public ETunerTypes m_TunerType;
		public ERatio m_Ratio;
		public ELetterBox m_LetterBox;
		public E3DFormat m_3DFormat;
		public List<LngStream> m_LngStreams = new List<LngStream>();

		public Channel() { }

		public unsafe Channel(void* p)
		{
			byte* b = (byte*)p;
			m_Frequency = *(int*)b;
			m_SID = *(ushort*)(b + 4);
			m_NID = *(ushort*)(b + 6);
			m_TID = *(ushort*)(b + 8);
			m_PmtPid = *(ushort*)(b + 10);
			m_ID = new ChannelID(b + 12);
			m_Caption = ReadText(b + CaptionOffset, TextLength);
			m_Provider = ReadText(b + ProviderOffset, TextLength);
			m_ChannelNumber = *(int*)(b + 844);
			m_ChannelType = (EChannelType)b[848];
			m_TunerType = (ETunerTypes)b[849];
			m_Ratio = (ERatio)(sbyte)b[850];
			m_LetterBox = (ELetterBox)(sbyte)b[851];
			m_3DFormat = (E3DFormat)b[852];
			int n = Math.Min((int)b[853], MaxStreams);
			for (int i = 0; i < n; i++)
			{
				byte* s = b + StreamsOffset + i * StreamSize;
				m_LngStreams.Add(new LngStream { m_Pid = *(ushort*)s, m_StreamType = (EStreamTypes)s[2], m_Language = ReadText(s + 3, 5) });
			}
		}

		public EChannelType GetChannelType() { return m_ChannelType; }

		/// <summary>
		/// Whether the channel is in the favourites; kept on the channel.
		/// </summary>
		public bool QuickIsFavorites;

		/// <summary>
		/// The index in m_LngStreams of the audio stream the engine plays while this is its current
		/// channel (the audio PID of its record), else of the first audio stream, or -1.
		/// </summary>
		public unsafe int slowGetAudioIndex()
		{
			byte* b = (byte*)Module1.Engine_GetCurrentChannel(0);
			int pid = b != null && new ChannelID(b + 12).CompareIDes(m_ID) == 0 ? *(ushort*)(b + AudioPidOffset) : -1;
			int i = m_LngStreams.FindIndex(s => s.m_StreamType == EStreamTypes.Audio && s.m_Pid == pid);
			return i >= 0 ? i : m_LngStreams.FindIndex(s => s.m_StreamType == EStreamTypes.Audio);
		}

		public unsafe void ToEngineFormat(void* p)
		{
			byte* b = (byte*)p;
			for (int i = 0; i < EngineSize; i++) b[i] = 0;
			*(int*)b = m_Frequency;
			*(ushort*)(b + 4) = (ushort)m_SID;
			*(ushort*)(b + 6) = (ushort)m_NID;
			*(ushort*)(b + 8) = (ushort)m_TID;
			*(ushort*)(b + 10) = (ushort)m_PmtPid;
			m_ID.ToEngineFormat(b + 12);
			WriteText(b + CaptionOffset, TextLength, m_Caption);
			WriteText(b + ProviderOffset, TextLength, m_Provider);
			*(int*)(b + 844) = m_ChannelNumber;
			b[848] = (byte)m_ChannelType;
			b[849] = (byte)m_TunerType;
			b[850] = (byte)m_Ratio;
			b[851] = (byte)m_LetterBox;
			b[852] = (byte)m_3DFormat;
			int n = Math.Min(m_LngStreams.Count, MaxStreams);
			b[853] = (byte)n;
			for (int i = 0; i < n; i++)
			{
				byte* s = b + StreamsOffset + i * StreamSize;
				*(ushort*)s = (ushort)m_LngStreams[i].m_Pid;
				s[2] = (byte)m_LngStreams[i].m_StreamType;
				WriteText(s + 3, 5, m_LngStreams[i].m_Language);
			}
		}

		static unsafe string ReadText(byte* p, int max)
		{
			char* c = (char*)p;
			int n = 0;
			while (n < max && c[n] != 0) n++;
			return new string(c, 0, n);
		}

		static unsafe void WriteText(byte* p, int max, string s)
		{
			char* c = (char*)p;
			int n = s == null ? 0 : Math.Min(s.Length, max - 1);
			for (int i = 0; i < n; i++) c[i] = s[i];
			c[n] = '\0';
		}
	}

	/// <summary>
	/// One programme guide event, as the engine reports it.
	/// </summary>
	public class EpgEvent
	{
		public int m_EventID;
		public DateTime UtcTime;
		public TimeSpan Duration;
		public string Caption = string.Empty;
		public string ShortDescription = string.Empty;
		public string Description = string.Empty;
		public string Language = string.Empty;
		public int Genre;
		public int ParentalRating;

		public DateTime UtcEndTime { get { return UtcTime + Duration; } }
	}
}
