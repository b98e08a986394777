/*
 * Wraps a native logging library. The constructor builds a settings object and passes it to
 * WebLoggerInit. Exceptions and strings are turned into message text, and IOSRFullErrorData
 * objects into the struct. Every WriteLog path ends in the struct overload, which filters by
 * level, can prepend caller text and then calls WebWriteLog.
 */
using System;
using System.Runtime.InteropServices;

namespace IOSRCommon
{
    public class CLogger
    {
        private CLoggerConfig m_Data;

        [DllImport("ConnectPoolCore.dll", EntryPoint = "WebWriteLog")]
        private static extern int
        WebWriteLog(
            int eLevel,
            ref IOSRFullErrorDataStc pMessage,
            int iToken);

        [DllImport("ConnectPoolCore.dll", EntryPoint = "WebLoggerInit")]
        private static extern int
        WebLoggerInit(
            ref CLoggerConfigStc pMessage);

        /// <summary>
        /// Logging starts at once with the settings built from the three names.
        /// </summary>
        public CLogger(string LogName, string LogSource, string LogPrefix)
        {
            m_Data = new CLoggerConfig(LogName, LogSource, LogPrefix);
            InitLog();
        }
        public IOSRDebugLevel eDebugLevel
        {
            get { return m_Data.eDebugLevel; }
            set { m_Data.eDebugLevel = value; }
        }
        public IOSRDebugVerbosity eVerbosity
        {
            get { return m_Data.eVerbosity; }
            set { m_Data.eVerbosity = value; }
        }
        public IOSRLoggerEngine eEngine
        {
            get { return m_Data.eEngine; }
            set { m_Data.eEngine = value; }
        }
        public string LogPath
        {
            get { return m_Data.LogPath; }
            // An empty path switches the engine to IOSR_SYSTEM, and a null value throws when its
            // Length is read.
            set
            {
                m_Data.LogPath = value;
                if (m_Data.LogPath.Length == 0)
                    m_Data.eEngine = IOSRLoggerEngine.IOSR_SYSTEM;
            }
        }
        public int LogDays
        {
            get { return m_Data.iLogDays; }
            set { m_Data.iLogDays = value; }
        }

        /// <summary>
        /// Builds the message, source, stack trace, target site and every Data entry into one text
        /// and logs it. It then recurses into the inner exception with the same level and token,
        /// and the equality check stops an exception that is its own inner exception from looping.
        /// </summary>
        public void WriteLog(IOSRDebugLevel eLevel, Exception ex, int iToken = -1)
        {
            string exMessage = ex.Message + "\n";
            exMessage += "Source: " + ex.Source + "\n";
            exMessage += "Stacktrace: " + ex.StackTrace + "\n";
            exMessage += "TargetSite: " + ex.TargetSite + "\n";
            if (ex.Data != null)
            {
                exMessage += "Data: " + ex.Data.Count + "\n";
                foreach (System.Collections.DictionaryEntry de in ex.Data)
                {
                    exMessage += "The key is " + de.Key + " and the value is: " + de.Value + "\n";
                }
            }
            WriteLog(eLevel, exMessage, iToken);
            if (ex.InnerException != null)
                if (ex.InnerException != ex)
                    WriteLog(eLevel, ex.InnerException, iToken);

        }

        /// <summary>
        /// The text is trimmed, and an empty or whitespace-only message is replaced by a fixed
        /// placeholder so that a line is still written. Only m_csMessage is set in the struct.
        /// </summary>
        public void WriteLog(IOSRDebugLevel eLevel, string Message, int iToken = -1)
        {
            string t = Message.Trim();
            if (t.Length == 0)
                Message = "Pusty komunikat do zalogowania";
            else Message = t;

            IOSRFullErrorDataStc FullMessage = new IOSRFullErrorDataStc();
            FullMessage.m_csMessage = Message;
            WriteLog(eLevel, FullMessage, iToken);
        }
        public void WriteLog(IOSRDebugLevel eLevel, IOSRFullErrorDataStc Message, int iToken)
        {
            // A message whose level compares lower than the configured eDebugLevel is dropped
            // here.
            if (eLevel < m_Data.eDebugLevel)
                return;

            if (m_Data.eVerbosity == IOSRDebugVerbosity.High)
            {
                string StackString = "";
                System.Diagnostics.StackTrace t = new System.Diagnostics.StackTrace(true);
                // Frame 0 is this method, so the walk starts at 1, and constructor frames are
                // skipped.
                for (int i = 1; i < t.FrameCount; i++)
                {
                    string ss = t.GetFrame(i).GetMethod().ToString();
                    if (!ss.Contains(".ctor"))
                    {
                        StackString +=
                                       "Funkcja " + t.GetFrame(i).GetMethod().ToString() +
                                       "\nw pliku " + t.GetFrame(i).GetFileName() +
                                       " linia: " + t.GetFrame(i).GetFileLineNumber() + "\n";
                    }
                }

                // The caller text is added only when the message already carries a non-empty
                // stack. Message is a copy, so the change affects only this call.
                if (Message.m_csStack != null && Message.m_csStack.Length > 0)
                {
                    Message.m_csStack = StackString + Message.m_csStack.Trim();
                }
            }
            WebWriteLog((int)eLevel, ref Message, iToken);
        }
        /// <summary>
        /// A null message is ignored without logging anything.
        /// </summary>
        public void WriteLog(IOSRDebugLevel eLevel, IOSRFullErrorData Message, int iToken)
        {
            if (Message != null)
            {
                IOSRFullErrorDataStc FullMessage = Message.GetIOSRFullErrorDataStc();
                WriteLog(eLevel, FullMessage, iToken);
            }
        }
        /// <summary>
        /// Only this method passes settings to the native side, so property changes made after
        /// construction are sent only when it runs again.
        /// </summary>
        public void InitLog()
        {
            CLoggerConfigStc Stc = m_Data.GetCLoggerConfigStc();
            WebLoggerInit(ref Stc);
        }
        public override string ToString()
        {
            return m_Data.ToString();
        }
    }
}
