// Stand-in for the platform's INI file access: a real INI file of [sections] and key=value lines,
// read once and written back on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Tools
{
	public class NetIniFile
	{
		readonly string m_Path;
		readonly Dictionary<string, Dictionary<string, string>> m_Sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

		public NetIniFile(string path)
		{
			m_Path = path;
			if (!File.Exists(path))
				return;
			Dictionary<string, string> section = null;
			foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
			{
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
					section = GetSection(line.Substring(1, line.Length - 2));
				else if (section != null && line.IndexOf('=') > 0 && !line.StartsWith(";"))
					section[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1);
			}
		}

		public string FileName { get { return m_Path; } }

		Dictionary<string, string> GetSection(string name)
		{
			Dictionary<string, string> s;
			if (!m_Sections.TryGetValue(name, out s))
				m_Sections[name] = s = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			return s;
		}

		public string ReadString(string section, string key, string def)
		{
			Dictionary<string, string> s;
			string v;
			return m_Sections.TryGetValue(section, out s) && s.TryGetValue(key, out v) ? v : def;
		}

		public int ReadInt(string section, string key, int def)
		{
			int v;
			return int.TryParse(ReadString(section, key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def;
		}

		public bool ReadBool(string section, string key, bool def)
		{
			return ReadInt(section, key, def ? 1 : 0) != 0;
		}

		public void WriteString(string section, string key, string value)
		{
			GetSection(section)[key] = value ?? "";
			Save();
		}

		public void WriteInt(string section, string key, int value)
		{
			WriteString(section, key, value.ToString(CultureInfo.InvariantCulture));
		}

		public void WriteBool(string section, string key, bool value)
		{
			WriteInt(section, key, value ? 1 : 0);
		}

		public void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var section in m_Sections)
			{
				sb.Append('[').Append(section.Key).AppendLine("]");
				foreach (var pair in section.Value)
					sb.Append(pair.Key).Append('=').AppendLine(pair.Value);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_Path)));
			File.WriteAllText(m_Path, sb.ToString(), Encoding.UTF8);
		}
	}
}
