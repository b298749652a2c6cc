using System;
using System.Collections.Generic;
using System.IO;

namespace Utility
{
	/// <summary>
	/// Reads and writes the instrument ini file at ApplicationSettings.iniPathInstrument, in managed
	/// code. Section and key names match without regard to case.
	/// </summary>
	public static class IniFiles
	{
		/// <summary>The value, or null where the file, the section or the key is missing.</summary>
		public static string ReadInstrumentIni(string section, string key)
		{
			return ReadIni(ApplicationSettings.iniPathInstrument, section, key);
		}

		internal static string ReadIni(string path, string section, string key)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			List<string> lines = new List<string>(File.ReadAllLines(path));
			int start = FindSection(lines, section, out int end);
			int at = start < 0 ? -1 : FindKey(lines, start, end, key);
			return at < 0 ? null : lines[at].Substring(lines[at].IndexOf('=') + 1).Trim();
		}

		/// <summary>
		/// Creates the file, section or key that is missing. A null key deletes the whole section, a
		/// null value the key.
		/// </summary>
		public static void WriteInstrumentIni(string section, string key, string value)
		{
			string path = ApplicationSettings.iniPathInstrument;
			List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
			int start = FindSection(lines, section, out int end);
			if (key == null)
			{
				if (start >= 0)
				{
					lines.RemoveRange(start, end - start);
				}
			}
			else
			{
				if (start < 0)
				{
					if (value == null)
					{
						return;
					}
					lines.Add("[" + section + "]");
					start = lines.Count - 1;
					end = lines.Count;
				}
				int at = FindKey(lines, start, end, key);
				if (value == null)
				{
					if (at >= 0)
					{
						lines.RemoveAt(at);
					}
				}
				else if (at >= 0)
				{
					lines[at] = key + "=" + value;
				}
				else
				{
					lines.Insert(end, key + "=" + value);
				}
			}
			File.WriteAllLines(path, lines);
		}

		// The header line of the section, or -1; end is the line after its last one.
		private static int FindSection(List<string> lines, string section, out int end)
		{
			int start = -1;
			end = lines.Count;
			for (int i = 0; i < lines.Count; i++)
			{
				string line = lines[i].Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					if (start >= 0)
					{
						end = i;
						break;
					}
					if (string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
					{
						start = i;
					}
				}
			}
			return start;
		}

		private static int FindKey(List<string> lines, int start, int end, string key)
		{
			for (int i = start + 1; i < end; i++)
			{
				int equals = lines[i].IndexOf('=');
				if (equals > 0 && string.Equals(lines[i].Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}
	}
}
