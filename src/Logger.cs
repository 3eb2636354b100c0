using System;
using System.IO;

namespace Outlook_Meetings
{
    class Logger
    {
        #region Instance_Code
        private static Logger instance = null;
        private static readonly object padlock = new object();

        private Logger()
        {
        }

        public static Logger Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new Logger();
                    }
                    return instance;
                }
            }
        }
        #endregion Instance_Code


        /// <summary>
        /// The folder of the day's log files, the working directory when the logger is created.
        /// </summary>
        public string filePathBase = Environment.CurrentDirectory;


        /// <summary>
        /// Appends the time, the message, then the error message and stack trace where they are
        /// given, to the file named by the day (yyyyMMdd.log). Log is called from catch blocks,
        /// so a file that cannot be written is passed over rather than thrown.
        /// </summary>
        public void Log(string message, string errorMessage, string stackTrace)
        {
            var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message;

            if (!String.IsNullOrEmpty(errorMessage)) line += " " + errorMessage;
            if (!String.IsNullOrEmpty(stackTrace)) line += " " + stackTrace;

            try
            {
                lock (padlock)
                {
                    File.AppendAllText(Path.Combine(filePathBase, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        line + Environment.NewLine);
                }
            }
            catch { }
        }
    }
}
