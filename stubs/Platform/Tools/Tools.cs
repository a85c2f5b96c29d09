// Stand-ins for the platform's small tools: size texts, number parsing, record file names, the
// start-up log and time texts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BaseTypes;
using ProgDvbEngine;

namespace Tools
{
	public static class MyStrings
	{
		public static string Int64SizeToMBytesString(long size)
		{
			return (size >> 20).ToString("N0", CultureInfo.CurrentCulture) + " " + ProgDvbNet.Loc.GetString("MBytes");
		}

		public static int SafeToInt(string s)
		{
			int v;
			return int.TryParse(s, out v) ? v : 0;
		}
	}

	public static class PackedUrlInfo
	{
		/// <summary>
		/// Channels hold no packed addresses here, so the channel is given back as it is.
		/// </summary>
		public static Channel CopyOfChannelWithUnpackedUrl2(Channel ch, List<CProviderParams> providers)
		{
			return ch;
		}
	}

	/// <summary>
	/// Makes a recording's file name from a format: %C channel, %E event, %D date, %T time.
	/// Recordings go to the Records folder under the application data folder.
	/// </summary>
	public class RecordFileNameGenerator
	{
		public class EpgParams
		{
			public string m_Caption;
		}

		public static readonly RecordFileNameGenerator _m = new RecordFileNameGenerator();

		public string Make(string format, Channel ch, EpgParams epg, DateTime time)
		{
			string name = (format ?? "%C %D %T")
				.Replace("%C", ch == null ? "" : ch.m_Caption)
				.Replace("%E", epg == null ? "" : epg.m_Caption)
				.Replace("%D", time.ToString("yyyy-MM-dd"))
				.Replace("%T", time.ToString("HH-mm-ss"));
			return Path.Combine(ProgDvbNet.CMyOptions.GetApplicationDataPath(), "Records", FixBadCharsForFileName(name.Trim(), false) + ".ts");
		}

		public string FixBadCharsForFileName(string name, bool withPath)
		{
			char[] bad = withPath ? Path.GetInvalidPathChars() : Path.GetInvalidFileNameChars();
			return new string((name ?? "").Select(c => bad.Contains(c) ? '_' : c).ToArray());
		}
	}

	/// <summary>
	/// The start-up log: lines go to the program log (ProgDvbCommon.UILog).
	/// </summary>
	public static class StartupLog
	{
		public static void Start()
		{
			ProgDvbCommon.UILog.Log("Start-up at " + DateTime.Now.ToString("s"));
		}

		public static void stWriteLine(string line)
		{
			ProgDvbCommon.UILog.Log("Start-up: " + line);
		}
	}

	public static class TimeFormat
	{
		public static string ShortTimeStringUtc(DateTime utc)
		{
			return utc.ToLocalTime().ToShortTimeString();
		}
	}
}
