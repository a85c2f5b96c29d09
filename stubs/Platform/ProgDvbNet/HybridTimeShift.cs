// Stand-in for the platform's time-shift and file playback state: it plays the file it is given
// through the engine and keeps the channel and the file the engine reports. No import reports a
// time-shift buffer in a known form (and the engine stand-in keeps none), so time shift reads as
// off: Enabled stays false and the buffer and times stay empty.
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

		/// <summary>
		/// Time shift is off (see the top of the file): there is nothing to read.
		/// </summary>
		public void Refresh()
		{
		}
	}

	public class HybridTimeShift : HybridTimeShiftCommon
	{
		public static readonly HybridTimeShift _m = new HybridTimeShift();

		string m_FileName;
		CGraph m_FileGraph;
		public int BufferUsedInPecent;
		public DateTime UtcBeginTime, UtcEndTime, UtcRecordTime, UtcViewTime;

		public bool IsFile2 { get { return m_FileName != null; } }

		/// <summary>
		/// Keeps the file the engine reports playing; a channel set on that graph ends it.
		/// </summary>
		HybridTimeShift()
		{
			Engine.OnAfterChannelChange += (graph, ch, file, isFile) =>
			{
				if (isFile || (m_FileGraph != null && graph.IsSame(m_FileGraph)))
				{
					m_FileName = file;
					m_FileGraph = isFile ? graph : null;
				}
			};
		}

		/// <summary>
		/// Plays the file or URL the UI opens through the engine, which reports it playing.
		/// </summary>
		public void Play(string fileName)
		{
			Playback.Play(fileName);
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
