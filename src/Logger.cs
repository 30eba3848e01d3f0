/*
 * Appends user actions to a tab-separated log file in machine-wide isolated storage and reads them
 * back. Each Logger holds a static lock from construction until Dispose, so only one instance uses
 * the file at a time. An instance opened with FileAccess.Write can use only WriteLog, and one
 * opened with FileAccess.Read can use only ReadLog and ReadLogFields. Each line holds a round-trip
 * date, a user name and a message; ReadLogFields parses these newest first and skips lines that
 * don't fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO.IsolatedStorage;
using System.IO;
using System.Threading;

namespace SiteLicenseServer
{
    /// <summary>
    /// Stores all logs data and provides logging API
    /// </summary>
    public class LogEntry
    {
        public DateTime Date { get; set; }
        public string UserName { get; set; }
        public string Message { get; set; }
    }

    public class Logger : IDisposable
    {
        private static object _lockObject = new object();
        private const string LOG_FILE = "action.log";
        private IsolatedStorageFile _isoStore;
        private IsolatedStorageFileStream _isoStream;
        private StreamWriter _writer;
        private StreamReader _reader;

        /// <summary>
        /// C'tor - takes the log lock, which is held until Dispose
        /// </summary>
        public Logger(FileAccess fileAccess)
        {
            // The lock is held until Dispose, and Monitor requires Dispose to run on the thread
            // that created the instance.
            Monitor.Enter(_lockObject);
            _isoStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.Machine | IsolatedStorageScope.Assembly, null, null);
            // OpenOrCreate makes an empty log the first time it is used.
            _isoStream = new IsolatedStorageFileStream(LOG_FILE, FileMode.OpenOrCreate, fileAccess, _isoStore);
            if (fileAccess == FileAccess.Write)
            {
                // Writing starts at the end, so every entry is appended.
                _isoStream.Seek(0, SeekOrigin.End);
                _writer = new StreamWriter(_isoStream);
            }
            else if (fileAccess == FileAccess.Read)
            {
                // With ReadWrite access neither a writer nor a reader is created.
                _reader = new StreamReader(_isoStream);
            }
        }

        /// <summary>
        /// D'tor 
        /// </summary>
        public void Dispose()
        {
            if (_writer != null)
            {
                _writer.Close();
            }
            if (_reader != null)
            {
                _reader.Close();
            }
            _isoStream.Close();
            _isoStore.Close();
            // The lock is released last, after the file is closed.
            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// Writes the log
        /// </summary>
        /// <param name="userName">user performing the action</param>
        /// <param name="message">log message</param>
        public void WriteLog(string userName, string message)
        {
            // The "o" format is round-trip, so TryParse in ReadLogFields can read it back; a tab
            // inside userName or message would shift the fields.
            _writer.WriteLine("{0:o}\t{1}\t{2}", DateTime.Now, userName, message);
        }

        /// <summary>
        /// Reads the log
        /// </summary>
        /// <returns>log list</returns>
        public List<string> ReadLog()
        {
            List<string> log = new List<string>();
            // Rewinds so the whole file is read whatever the stream's position was.
            _isoStream.Seek(0, SeekOrigin.Begin);

            while (!_reader.EndOfStream)
            {
                log.Add(_reader.ReadLine());
            }

            return log;
        }

        public List<LogEntry> ReadLogFields()
        {
            List<LogEntry> logList = new List<LogEntry>();
            var strLogList = ReadLog();
            // The file is appended in time order, so reversing it puts the newest entries first.
            strLogList.Reverse();            
            foreach (var logString in strLogList)
            {
                var fields = logString.Split('\t');
                DateTime logEntryDate;
                if (fields.Length < 3 || !DateTime.TryParse(fields[0], out logEntryDate))
                {
                    // Not an entry: the rest of a line break in a field, or a line partly written
                    continue;
                }
                var logEntry = new LogEntry();
                logEntry.Date = logEntryDate; 
                logEntry.UserName = fields[1];
                // Only the third field is kept, so any text after a tab in the message is dropped.
                logEntry.Message = fields[2];
                logList.Add(logEntry);
            }
            return logList;
        }

    }
}
