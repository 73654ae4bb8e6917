using System;
using System.IO;

namespace RallaDex.Logger
{
    /// <summary>
    /// 日志
    /// Appends each error, with its exception when there is one, to error.log beside the program.
    /// </summary>
    public class Log
    {
        private static readonly object _lock = new object();

        public static void Error(string msg)
        {
            Error(msg, null);
        }

        public static void Error(string msg, Exception ex)
        {
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log");
            lock (_lock)
            {
                File.AppendAllText(fileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg + Environment.NewLine
                    + (ex == null ? "" : ex.ToString() + Environment.NewLine));
            }
        }
    }
}
