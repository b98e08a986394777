using System;

namespace IOSRCommon
{
	/// <summary>
	/// Configuration of the logger.
	/// </summary>
	internal class CLoggerConfig
	{
		private CLoggerConfigStc m_Data;

		public CLoggerConfig(string LogName, string LogSource, string LogPrefix )
		{
			// Defaults: warnings and above, written to the event log, with log day count -1.
			m_Data.m_eDebugLevel = (int)IOSRDebugLevel.Warning;
			m_Data.m_eVerbosity = (int)IOSRDebugVerbosity.Low;
			m_Data.m_eEngine = (int)IOSRLoggerEngine.IOSR_SYSTEM;
			m_Data.m_LogName = LogName;
			m_Data.m_LogSource = LogSource;
			m_Data.m_LogFileSuffix1 = LogPrefix;
			m_Data.m_LogFileSuffix2 = "";
			m_Data.m_iLogDays = -1;
		}

		/// <summary>
		/// The struct is returned by value, so changes to the result do not reach this
		/// configuration.
		/// </summary>
		public CLoggerConfigStc GetCLoggerConfigStc()
		{
			return m_Data;
		}


		/// <summary>
		/// Minimum debug level of logged events.
		/// </summary>
		public IOSRDebugLevel eDebugLevel
		{
			get 
			{
				return (IOSRDebugLevel)m_Data.m_eDebugLevel;
			}
			set
			{
				m_Data.m_eDebugLevel = (int)value;
			}
		}

		/// <summary>
		/// Desired type of logged events.
		/// </summary>
		public IOSRDebugVerbosity eVerbosity
		{
			get
			{
				return (IOSRDebugVerbosity)m_Data.m_eVerbosity;
			}
			set
			{
				m_Data.m_eVerbosity = (int)value;
			}
		}

		/// <summary>
		/// Departure destination (file or eventlog).
		/// </summary>
		public IOSRLoggerEngine eEngine
		{
			get
			{
				return (IOSRLoggerEngine)m_Data.m_eEngine;
			}
			set
			{
				m_Data.m_eEngine = (int)value;
			}
		}

		/// <summary>
		/// For file logger order.
		/// </summary>
		public string LogPath
		{
			get 
			{
				return m_Data.m_LogPath;
			}
			set
			{
				m_Data.m_LogPath = value;
			}
		}

		/// <summary>
		/// For eventlog logger - Refer to eventvwr.msc.
		/// </summary>
		public string LogName
		{
			get
			{
				return m_Data.m_LogName;
			}
			set
			{
				m_Data.m_LogName = value;
			}
		}

		/// <summary>
		/// For eventlog logger - Refer to eventvwr.msc.
		/// </summary>
		public string LogSource
		{
			get
			{
				return m_Data.m_LogSource;
			}
			set
			{
				m_Data.m_LogSource = value;
			}

		}

		/// <summary>
		/// Name of the log file.
		/// </summary>
		public string LogFileName
		{
			get
			{
				return m_Data.m_LogFileName;
			}
			set
			{
				m_Data.m_LogFileName = value;
			}
		}

		/// <summary>
		/// Second suffix of the log file name.
		/// </summary>
		public string LogFileSuffix2
		{
			get
			{
				return m_Data.m_LogFileSuffix2;
			}
			set
			{
				m_Data.m_LogFileSuffix2 = value;	
			}
		}

		/// <summary>
		/// Number of days of log files; the constructor default is -1.
		/// </summary>
		public int iLogDays
		{
			get
			{
				return m_Data.m_iLogDays;
			}
			set
			{
				m_Data.m_iLogDays = value;
			}
		}


		/// <summary>
		/// String representation of a class.
		/// </summary>
		/// <returns>Printable message.</returns>
		public override string ToString()
		{
			string csRet="Konfiguracja:\n";
			csRet += "DebugLevel: " + (IOSRDebugLevel)m_Data.m_eDebugLevel + "\n";
			csRet += "Verbosity: " + (IOSRDebugVerbosity)m_Data.m_eVerbosity + "\n";
			csRet += "Engine: " + (IOSRLoggerEngine)m_Data.m_eEngine + "\n";
			// Null string settings print as "null" so missing values are visible in the dump.
			if (m_Data.m_LogPath != null) csRet += "LogPath: " + m_Data.m_LogPath + "\n"; else csRet += "LogPath: null\n";
			if (m_Data.m_LogName != null) csRet += "LogName: " + m_Data.m_LogName + "\n"; else csRet += "LogName: null\n";
			if (m_Data.m_LogSource != null) csRet += "LogSource: " + m_Data.m_LogSource + "\n"; else csRet += "LogSource: null\n";
			if (m_Data.m_LogFileName != null) csRet += "LogFileName: " + m_Data.m_LogFileName + "\n"; else csRet += "LogFileName: null\n";
			if (m_Data.m_LogFileSuffix1 != null) csRet += "LogFileSuffix1: " + m_Data.m_LogFileSuffix1 + "\n"; else csRet += "LogFileSuffix1: null\n";
			if (m_Data.m_LogFileSuffix2 != null) csRet += "LogFileSuffix2: " + m_Data.m_LogFileSuffix2 + "\n"; else csRet += "LogFileSuffix2: null\n";
			csRet += "iLogDays: " + m_Data.m_iLogDays.ToString() + "\n";
			return csRet;
		}

	}
}
