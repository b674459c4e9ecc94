/*
 * Appends log lines to a file through a singleton that is created on first use with a fixed file
 * name. Each add formats the local time, an optional [tag] and the message into one line, then
 * opens the file in append mode, writes the line and closes it again.
 */
using System;
using System.IO;
using System.Text;


namespace jalbenex.log
{
	/// <summary>
	/// ログファイル
	/// </summary>
	public class LogFile
	{
		public const string LOG_FILENAME = "croemu.log";
		
		private static LogFile _instance = null;
		
		protected string _filename;
		protected StreamWriter _file_writer;

		public static LogFile instance {
			get {
				if (_instance == null) {
					_instance = new LogFile(LOG_FILENAME);
				}
				return _instance;
			}
		}

		public LogFile(string filename)
		{
			_filename = filename;
		}

		// ほとんどの仕事はここで
		public void add(Event e)
		{
			DateTime dt = DateTime.Now;
			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			// The year is written as is, and each later field gets a leading zero below 10. For
			// example, month 3, day 5 at 9:07:02 gives "0305 090702" after the year.
			sb.Append(dt.Year);
			if (dt.Month < 10) {
				sb.Append("0");
			}
			sb.Append(dt.Month);
			if (dt.Day < 10) {
				sb.Append("0");
			}
			sb.Append(dt.Day);
			sb.Append(" ");
			if (dt.Hour < 10) {
				sb.Append("0");
			}
			sb.Append(dt.Hour);
			if (dt.Minute < 10) {
				sb.Append("0");
			}
			sb.Append(dt.Minute);
			if (dt.Second < 10) {
				sb.Append("0");
			}
			sb.Append(dt.Second);
			sb.Append("]");

			// A null tag leaves out the bracketed tag.
			if (e.tag != null) {
				sb.Append(" [");
				sb.Append(e.tag);
				sb.Append("]");
			}

			sb.Append(" ");
			sb.Append(e.message);
			// Lines always end with "\n", whatever the platform's newline is.
			sb.Append("\n");

			// プリントする
			try {
				// The file is opened and closed on every write, a failed write included, so no
				// handle stays open; ASCII turns non-ASCII characters into '?'.
				using (_file_writer = new StreamWriter(File.Open(_filename, FileMode.Append, FileAccess.Write), Encoding.ASCII)) {
					_file_writer.Write(sb);
				}
				// Any exception while opening or writing is swallowed, so logging never fails the
				// caller, and that line is lost.
				_file_writer = null;
			} catch (Exception) {
				// なんともならん
			}
		}
	}
}
