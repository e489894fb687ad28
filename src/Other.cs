using System;
using System.Collections;
using System.IO;
namespace Dbasic {
	/// <summary>
	/// The helpers that the program calls by name: control names, file search, time parsing and
	/// strings.
	/// </summary>
	public class Other {
		private b4p b4p;
		public Other(b4p b4p)
		{
			this.b4p = b4p;
		}
		/// <summary>
		/// The full name of a control made at run time in a module, e.g. "_main_BtnNow"; callers
		/// add a leading "_" and lower the case to get the key in htControls.
		/// </summary>
		public static string FixRuntimeControlName(string name, string module)
		{
			return "_" + module + "_" + name;
		}
		/// <summary>
		/// Fills the ArrayList registered under arrayListName with the paths of the files in folder,
		/// under the program's folder, that match pattern, in name order, and returns their count.
		/// </summary>
		public int FileSearch(string arrayListName, string folder, string pattern)
		{
			System.Collections.ArrayList tmpList = (System.Collections.ArrayList) this.b4p.htControls[arrayListName];
			string[] files = Directory.GetFiles(Path.Combine(this.b4p.b4pdir, folder), pattern);
			Array.Sort(files, StringComparer.Ordinal);
			tmpList.Clear();
			tmpList.AddRange(files);
			return files.Length;
		}
		/// <summary>
		/// The ticks of text read with format, e.g. "08:00" with "HH:mm" is 8 o'clock today, so
		/// that times compare in their order.
		/// </summary>
		public long DateTimeParse(string text, string format)
		{
			return DateTime.ParseExact(text, format, b4p.cul).Ticks;
		}
		public string SubString(string text, int start, int length)
		{
			return text.Substring(start, length);
		}
	}
}
