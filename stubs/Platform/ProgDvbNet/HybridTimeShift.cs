// Stand-in for the platform's time-shift and file playback state: it keeps the channel and file
// it is given; the engine reports no time-shift buffer, so the buffer times stay empty.
using System;
using BaseTypes;
using ProgDvbEngine;

namespace ProgDvbNet
{
	public class HybridTimeShiftCommon
	{
		public bool Enabled;
		protected Channel m_Channel;

		public void OnChannelChange(Channel ch)
		{
			m_Channel = ch;
		}

		public void Refresh()
		{
		}
	}

	public class HybridTimeShift : HybridTimeShiftCommon
	{
		public static readonly HybridTimeShift _m = new HybridTimeShift();

		string m_FileName;
		public int BufferUsedInPecent;
		public DateTime UtcBeginTime, UtcEndTime, UtcRecordTime, UtcViewTime;

		public bool IsFile2 { get { return m_FileName != null; } }

		/// <summary>
		/// Keeps the file the UI opens; 002 has no public call yet that plays a file.
		/// </summary>
		public void Play(string fileName)
		{
			m_FileName = fileName;
		}

		public void Stop()
		{
			m_FileName = null;
			Playback.Stop();
		}

		public string GetPlaybackFileName()
		{
			return m_FileName ?? "";
		}

		public Channel GetTsFileChannel()
		{
			return Playback.GetTsFileChannel() ?? m_Channel;
		}
	}
}
