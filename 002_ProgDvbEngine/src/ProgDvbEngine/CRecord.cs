/*
 * Controls recording for one graph: each CRecord keeps its owning CGraph and passes that graph's
 * ID to the native Record functions, while the static IsAnyRecording passes -1 instead. A
 * recording is identified by a CRecordProcessID wrapping an integer, which Stop sends to the
 * engine. The nested settings, possibility and status classes are plain field holders with no
 * behaviour here.
 */
using Microsoft.VisualC;
using System;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	public partial class CRecord
	{
		public partial class CRecordProcessID
		{
			internal int m_ID;

			public string GetAsString()
			{
				int iD = this.m_ID;
				return iD.ToString();
			}

			internal CRecordProcessID(int id)
			{
				this.m_ID = id;
			}

			/// <summary>
			/// ulong.TryParse leaves 0 on failure, so an empty or unparsable string gives ID 0; the
			/// parsed value is then cast to int.
			/// </summary>
			public CRecordProcessID(string s)
			{
				ulong num;
				ulong.TryParse(s, out num);
				this.m_ID = (int)num;
			}

			public ulong GetAsInt64()
			{
				// A negative ID is sign-extended, so -1 returns 18446744073709551615 rather than a
				// small number.
				return (ulong)((long)this.m_ID);
			}

            [return: MarshalAs(UnmanagedType.U1)]
			public bool IsSame(CRecordProcessID id)
			{
				return this.m_ID == id.m_ID;
			}
		}

		public class CRecordSettings
		{
			/// <summary>
			/// Groups the encoder choice, bitrates, quality and optional resize size;
			/// CRecordSettings keeps one copy per channel category.
			/// </summary>
			public struct CTranscoderParams
			{
                public CDsFilterID m_VideoEncoder;

				public int m_VideoBitrate;

				public int m_VideoQuality;

				public int m_NewWidth;

				public int m_NewHeight;

                public bool m_bResize;

                public CDsFilterID m_AudioEncoder;

				public int m_AudioBitrate;
			}

			public ERecordFormat m_Mpeg2TvChannels;

			public ERecordFormat m_h264TvChannels;

			public ERecordFormat m_RadioChannels;

			public ERecordFormat m_InternetTV;

			public ERecordFormat m_InternetRadio;

			public CRecordSettings.CTranscoderParams m_Mpeg2TvTranscoderParams;

			public CRecordSettings.CTranscoderParams m_h264TvTranscoderParams;

			public CRecordSettings.CTranscoderParams m_RadioTranscoderParams;

			public CRecordSettings.CTranscoderParams m_InternetTvTranscoderParams;

			public CRecordSettings.CTranscoderParams m_InternetRadioTranscoderParams;

			public string m_Directory1;

			public string m_Directory2;

			public string m_Directory3;

			public long m_SplitBySize;

            public bool m_bDoSplitBySize;

			public TimeSpan m_SplitByTime;

            public bool m_bDoSplitByTime;

			public TimeSpan m_MinFileRec;

            public bool m_bDoMinFileRec2;

            public bool m_bAllAudioStreams;

            public bool m_bSubtitles;
		}

		public class CGraphRecordPossibility
		{
            public bool m_bIsRecodingNow;

            public bool m_bRecordOnlyOverDownload;

            public bool m_bPossibleDownload;

            public string m_ClipUrl;

            public string m_ClipExt;
		}

		public class CRecordStatus
		{
			public DateTime m_UtcStartTime;

			public long m_FreeOnDisk;

			public long m_FileSize;

			public string m_FileName;

			public DateTime m_UtcFinishTime;

			public int m_FinishCommand;

            public bool m_bPossibleForRename;

			public CRecordProcessID m_RecordProcessID;
		}

		private CGraph m_Owner;

		public CRecord.CRecordProcessID m_ManualRecordProcessID;

		internal CRecord(CGraph v)
		{
			this.m_Owner = v;
			this.m_ManualRecordProcessID = null;
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public static bool IsAnyRecording()
		{
			return Module1.Record_IsRecording(-1);
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool IsRecording()
		{
			return Module1.Record_IsRecording(this.m_Owner.GetID());
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool Stop(CRecord.CRecordProcessID c)
		{
			int iD;
			// Null is accepted and sent as process ID 0, so callers may stop without naming a
			// recording.
			if (c == null)
			{
				iD = 0;
			}
			else
			{
				iD = c.m_ID;
			}
			return Module1.Record_Stop(this.m_Owner.GetID(), iD);
		}
	}
}
