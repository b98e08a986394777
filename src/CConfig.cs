/*
 * Loads service settings from a config file through CFileConfigReader, then maps and unmaps
 * network drives and checks the loaded result. ReadConfig opens the file and calls the section
 * readers in a fixed order. Those readers fill this object's public fields, push logging settings
 * into m_Logger, and append one CDllConfig per active link. MapDrive turns the CMapDrive
 * definitions read from NetworkDrive nodes into NetworkDrive objects kept in m_mapDrive, and
 * UnMapDrives later works through that same array. Validate checks the link list built by
 * ReadConfig, so it needs to run after it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace IOSRCommon
{
    public class CConfig
    {
        public string m_csEventName;
        public string m_csUser;
        public string m_ExportPath;
        public string m_DefaultPrinter;
        public string m_csKeepAlivePath;
        public int m_iKeepAliveInterval;
        public CLogger m_Logger;
        /// <summary>
        /// Grows by one entry for each link read in ReadSingleLinkConfig; it stays null when no
        /// link is read, which Validate reports as an error.
        /// </summary>
        public CDllConfig[] DllConfigArr = null;
        /// <summary>
        /// Drives this object has mapped and not yet unmapped; MapDrive appends to it and
        /// UnMapDrives removes the ones it released.
        /// </summary>
        private NetworkDrive[] m_mapDrive = null;
        /// <summary>
        /// One entry per NetworkDrive node, filled by ReadMapDrive and read by MapDrive.
        /// </summary>
        public CMapDrive[] m_DriveDef = null;
        /// <summary>
        /// ReadFilegeneratorParams restores these defaults when the configured value does not
        /// parse.
        /// </summary>
        public int m_iDelayTime = 30;
        public int m_iOverdueTime = 5;

        /// <summary>
        /// Stores the logger that ReadDebug and Validate configure and that every method writes to.
        /// </summary>
        public CConfig(ref CLogger Logger)
        {
            m_Logger = Logger;
        }

        /// <summary>
        /// Returns iRetCode 0 on success, or 1 with the exception message if the file cannot be
        /// opened or any reader throws.
        /// </summary>
        public IOSRFullErrorData ReadConfig(string csConfigFile)
        {
            IOSRFullErrorData Retval = new IOSRFullErrorData();
            Retval.iRetCode = 0;
            CFileConfigReader configReader = new CFileConfigReader(csConfigFile, this);
            try
            {
                configReader.OpenConfigFile();
            }
            catch (Exception ex)
            {
                Retval.csMessage = ex.Message;
                Retval.iRetCode = 1;
                return Retval;
            }
            try
            {
                // The readers run in this order inside one try, so the first exception skips all
                // later ones. For example, a non-numeric InitialCount in a link leaves the event,
                // drive and file generator settings unread, while fields set by earlier readers
                // keep their values.
                ReadDebug(configReader);
                ReadKeepAlive(configReader);
                ReadIntegraExport(configReader);
                ReadPrinterName(configReader);
                ReadActiveLinks(configReader);
                ReadEventInfo(configReader);
                ReadMapDrive(configReader);
                ReadFilegeneratorParams(configReader);
            }
            catch (Exception ex)
            {
                Retval.csMessage = ex.Message;
                Retval.iRetCode = 1;
            }
            return Retval;
        }

        public void ReadEventInfo(CFileConfigReader configReader)
        {
            configReader.FindSection("Event", true);
            string csValue = configReader.GetValue("Name");
            // Name and User are stored upper-cased.
            m_csEventName = csValue.ToUpper();
            csValue = configReader.GetValue("User");
            m_csUser = csValue.ToUpper();
        }

        public void ReadIntegraExport(CFileConfigReader configReader)
        {
            configReader.FindSection("IntegraExport", true);
            string csValue = configReader.GetValue("Path");
            m_ExportPath = csValue.ToUpper().Trim();
            // Adds a trailing backslash to a non-empty path, so ' c:\exp ' becomes 'C:\EXP\'; an
            // empty path stays empty.
            if (m_ExportPath.Length >= 1 && m_ExportPath[m_ExportPath.Length - 1] != '\\')
                m_ExportPath += "\\";
        }

        public void ReadPrinterName(CFileConfigReader configReader)
        {
            configReader.FindSection("DefaultPrinter", true);
            string csValue = configReader.GetValue("Name");
            m_DefaultPrinter = csValue.ToUpper().Trim();
        }

        public void ReadDebug(CFileConfigReader configReader)
        {
            configReader.FindSection("Debug", true);
            string csValue = configReader.GetValue("DebugLevel");
            // Matching is case-insensitive after trimming, and an unknown or empty level falls
            // back to Error.
            switch (csValue.ToUpper().Trim())
            {
                case "DEBUG4":
                    m_Logger.eDebugLevel = IOSRDebugLevel.Debug4;
                    break;
                case "DEBUG3":
                    m_Logger.eDebugLevel = IOSRDebugLevel.Debug3;
                    break;
                case "DEBUG2":
                    m_Logger.eDebugLevel = IOSRDebugLevel.Debug2;
                    break;
                case "DEBUG":
                    m_Logger.eDebugLevel = IOSRDebugLevel.Debug;
                    break;
                case "INFORMATION":
                    m_Logger.eDebugLevel = IOSRDebugLevel.Information;
                    break;
                case "WARNING":
                    m_Logger.eDebugLevel = IOSRDebugLevel.Warning;
                    break;
                case "ERROR":
                    m_Logger.eDebugLevel = IOSRDebugLevel.Error;
                    break;
                case "CRITICAL":
                    m_Logger.eDebugLevel = IOSRDebugLevel.Critical;
                    break;
                default:
                    m_Logger.eDebugLevel = IOSRDebugLevel.Error;
                    break;
            }

            csValue = configReader.GetValue("Verbosity");
            // Only High changes the verbosity; any other value leaves the logger's current
            // setting.
            if (csValue.Equals("High", StringComparison.CurrentCultureIgnoreCase))
                m_Logger.eVerbosity = IOSRDebugVerbosity.High;

            csValue = configReader.GetValue("LogPath");
            // A backslash is added only to paths longer than two characters, so a bare 'C:' is
            // left as it is.
            if (csValue.Length > 2)
            {
                if (csValue[csValue.Length - 1] != '\\')
                    csValue += "\\";
            }
            m_Logger.LogPath = csValue;

            csValue = configReader.GetValue("LogEngine");
            // File logging needs the exact, case-sensitive value 'File' and also a path longer
            // than two characters; otherwise the system engine is used.
            if (csValue == "File" && m_Logger.LogPath.Length > 2)
                m_Logger.eEngine = IOSRLoggerEngine.IOSR_FILE;
            else
                m_Logger.eEngine = IOSRLoggerEngine.IOSR_SYSTEM;

            csValue = configReader.GetValue("LogDays");
            try
            {
                // A missing or non-numeric value stores -1.
                m_Logger.LogDays = int.Parse(csValue);
            }
            catch
            {
                m_Logger.LogDays = -1;
            }
        }

        public void ReadKeepAlive(CFileConfigReader configReader)
        {
            configReader.FindSection("KeepAlive", true);
            string csValue = configReader.GetValue("Path");
            m_csKeepAlivePath = csValue.Trim();
            csValue = configReader.GetValue("Delay");
            try
            {
                // A Delay that does not parse is stored as -1.
                m_iKeepAliveInterval = int.Parse(csValue);
            }
            catch
            {
                m_iKeepAliveInterval = -1;
            }
        }

        public void ReadMapDrive(CFileConfigReader configReader)
        {
            // The array is sized to the node count, and each slot gets a CMapDrive even when
            // GetNextNode fails, which leaves that slot with its default values.
            int iCount = configReader.GetNodesCount("NetworkDrive", true);
            if (iCount > 0)
            {
                Array.Resize<CMapDrive>(ref m_DriveDef, iCount);
                for (int i = 0; i < iCount; i++)
                {
                    m_DriveDef[i] = new CMapDrive();
                    if (configReader.GetNextNode("NetworkDrive", i))
                    {
                        CMapDrive drive = m_DriveDef[i];
                        drive.m_csShare = configReader.GetValue("Share");
                        // Drops one trailing backslash from the share, e.g. '\\srv\data\' becomes
                        // '\\srv\data'.
                        if (drive.m_csShare.Length > 0 && drive.m_csShare[drive.m_csShare.Length - 1] == '\\')
                            drive.m_csShare = drive.m_csShare.Remove(drive.m_csShare.Length - 1);
                        drive.m_csLocalDrive = configReader.GetValue("LocalDrive");
                        drive.m_csUser = configReader.GetValue("User");
                        drive.m_csPassword = configReader.GetValue("Password");
                    }
                }
            }
        }

        public void ReadFilegeneratorParams(CFileConfigReader configReader)
        {
            configReader.FindSection("FileGenerator", true);
            // Both values fall back to their field defaults when they do not parse.
            string csValue = configReader.GetValue("DelayTime");
            try
            {
                m_iDelayTime = int.Parse(csValue);
            }
            catch
            {
                m_iDelayTime = 30;
            }
            csValue = configReader.GetValue("OverdueTime");
            try
            {
                m_iOverdueTime = int.Parse(csValue);
            }
            catch
            {
                m_iOverdueTime = 5;
            }
        }

        public void ReadActiveLinks(CFileConfigReader configReader)
        {
            // Returns without adding links when the Links section is not found or ActiveLinks is
            // empty; Validate then reports the missing definition.
            if (!configReader.FindSection("Links", true))
                return;
            string csValue = configReader.GetValue("ActiveLinks");
            if (csValue.Length == 0)
                return;
            string[] Links = csValue.Split(new char[] { ',' });
            if (Links.Length == 0)
                return;
            // Each comma-separated name is trimmed and read in turn, so DllConfigArr keeps the
            // order given in ActiveLinks.
            for (int i = 0; i < Links.Length; i++)
            {
                string csLinkName = Links[i].Trim();
                CDllConfig singleDll = new CDllConfig();
                ReadSingleLinkConfig(configReader, csLinkName, ref singleDll);
            }
        }

        /// <summary>
        /// Reads the link's own subsection under Links and appends the filled CDllConfig to
        /// DllConfigArr.
        /// </summary>
        public void ReadSingleLinkConfig(CFileConfigReader configReader, string csLinName, ref CDllConfig singleDll)
        {
            singleDll.m_LinkName = csLinName;
            // Moves to Links and then to the link's subsection, whose keys the following GetValue
            // calls read.
            configReader.FindSection("Links", true);
            configReader.FindSection(csLinName, false);
            singleDll.m_Data.m_csUser = configReader.GetValue("User");
            singleDll.m_Data.m_csPasword = configReader.GetValue("Password");
            singleDll.m_Data.m_csDllPath = configReader.GetValue("DllPath");
            singleDll.m_Data.m_csCUPath = configReader.GetValue("UserMngrPath");
            // ConnectString is read only when UserMngrPath is empty; otherwise it stays unset.
            if (singleDll.m_Data.m_csCUPath.Length == 0)
                singleDll.m_Data.m_csConnectString = configReader.GetValue("ConnectString");

            string csType = configReader.GetValue("DllType");
            // An unknown type becomes INVALID, which Validate reports per link.
            switch (csType.ToUpper().Trim())
            {
                case "GEO-INFO":
                    singleDll.m_Data.m_eType = IOSRConnectType.GEO_INFO;
                    break;
                case "OSRODEK":
                    singleDll.m_Data.m_eType = IOSRConnectType.OSRODEK;
                    break;
                case "INTEGRA":
                    singleDll.m_Data.m_eType = IOSRConnectType.INTEGRA;
                    break;
                default:
                    singleDll.m_Data.m_eType = IOSRConnectType.INVALID;
                    break;
            }

            string csValue;
            // The defaults are InitialCount 0, MaximumCount 1 and LongFunctionsOnly 0. A present
            // but non-numeric value makes int.Parse throw, which ends ReadConfig with code 1
            // before this link is appended.
            singleDll.m_Data.m_iInitialCount = 0;
            csValue = configReader.GetValue("InitialCount");
            if (csValue != "")
                singleDll.m_Data.m_iInitialCount = int.Parse(csValue);

            singleDll.m_Data.m_iMaximumCount = 1;
            csValue = configReader.GetValue("MaximumCount");
            if (csValue != "")
                singleDll.m_Data.m_iMaximumCount = int.Parse(csValue);

            singleDll.m_Data.m_iLongOnly = 0;
            csValue = configReader.GetValue("LongFunctionsOnly");
            if (csValue != "")
                singleDll.m_Data.m_iLongOnly = int.Parse(csValue);

            int iCount = 0;
            if (DllConfigArr != null)
                iCount = DllConfigArr.Length;
            // Grows the array by one and appends, so with two links already read the third lands
            // at index 2.
            Array.Resize<CDllConfig>(ref DllConfigArr, iCount + 1);
            DllConfigArr[iCount] = singleDll;
        }

        /// <summary>
        /// Returns the index of the first link of the given type, or -1 if none matches;
        /// DllConfigArr must not be null here.
        /// </summary>
        public int GetConfig(IOSRConnectType eType)
        {
            for (int i = 0; i < DllConfigArr.Length; i++)
            {
                if (DllConfigArr[i].m_Data.m_eType == eType)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Sets the process-wide current directory to the executing assembly's folder. It then
        /// sleeps 500, 1500 or 2500 ms, because Next(0, 3) yields 0, 1 or 2.
        /// </summary>
        private void WaitBeforeRetry()
        {
            string csPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Path: " + csPath, -1);
            Directory.SetCurrentDirectory(csPath);
            m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Po SetCurrentDirectory ", -1);
            m_Logger.WriteLog(IOSRDebugLevel.Debug2, "CurrentDirectory: " + Directory.GetCurrentDirectory(), -1);
            Random rnd = new Random();
            int iDelay = rnd.Next(0, 3) * 1000;
            Thread.Sleep(500 + iDelay);
        }

        public void UnMapDrives()
        {
            m_Logger.WriteLog(IOSRDebugLevel.Debug, "Początek UnMapDrive", -1);
            if (m_mapDrive != null && m_mapDrive.Length > 0)
            {
                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Dyski do odmapowania: " + m_mapDrive.Length, -1);
                for (int i = 0; i < m_mapDrive.Length; i++)
                {
                    // Each drive gets up to ten attempts. Success or native error 2250 ends the
                    // attempts and clears the slot; any other error uses up one attempt and waits.
                    int iTry = 10;
                    while (iTry > 0)
                    {
                        try
                        {
                            m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Próba nr: " + iTry, -1);
                            m_mapDrive[i].UnMapDrive();
                            iTry = 0;
                            m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Udane odmapowanie dysku " + m_mapDrive[i].ShareName, -1);
                            m_mapDrive[i] = null;
                        }
                        catch (System.ComponentModel.Win32Exception exWind)
                        {
                            m_Logger.WriteLog(IOSRDebugLevel.Debug2, exWind, -1);
                            if (exWind.NativeErrorCode == 2250)
                            {
                                iTry = 0;
                                m_mapDrive[i] = null;
                            }
                            else
                            {
                                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Błąd podczas odmapowywania dysku " + m_mapDrive[i].ShareName, -1);
                                m_Logger.WriteLog(IOSRDebugLevel.Debug2, exWind, -1);
                                iTry--;
                                WaitBeforeRetry();
                            }
                        }
                        catch (Exception ex)
                        {
                            m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Błąd podczas odmapowywania dysku " + m_mapDrive[i].ShareName, -1);
                            m_Logger.WriteLog(IOSRDebugLevel.Debug2, ex, -1);
                            iTry--;
                            WaitBeforeRetry();
                        }
                    }
                }

                // Compacts the array over the cleared slots and keeps drives that failed every
                // attempt, so a later call retries them. For example, three drives with only the
                // middle one failing leave an array of one.
                int iLeft = 0;
                for (int i = 0; i < m_mapDrive.Length; i++)
                {
                    if (m_mapDrive[i] != null)
                    {
                        m_mapDrive[iLeft] = m_mapDrive[i];
                        iLeft++;
                    }
                }
                Array.Resize<NetworkDrive>(ref m_mapDrive, iLeft);
                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Dyski po odmapowaniu: " + m_mapDrive.Length, -1);
            }
            m_Logger.WriteLog(IOSRDebugLevel.Debug, "Koniec UnMapDrive", -1);
        }

        /// <summary>
        /// Compares case-insensitively by substring, so 'z:' matches the drive name 'Z:\', and an
        /// empty name matches any drive.
        /// </summary>
        private bool IsDiskMapped(string csDiskName)
        {
            string csDisk = csDiskName.ToUpper();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.Name.ToUpper().Contains(csDisk))
                    return true;
            }
            return false;
        }

        public IOSRFullErrorData MapDrive()
        {
            return MapDrive(false);
        }

        /// <summary>
        /// With bHeartBeat true most logging is skipped. The result carries code 1 and the last
        /// failure's message if any mapping failed.
        /// </summary>
        public IOSRFullErrorData MapDrive(bool bHeartBeat)
        {
            if (bHeartBeat == false)
                m_Logger.WriteLog(IOSRDebugLevel.Debug, "Początek MapDrive", -1);
            IOSRFullErrorData Retval = new IOSRFullErrorData();
            bool bMapped = false;
            if (m_DriveDef != null)
            {
                for (int i = 0; i < m_DriveDef.Length; i++)
                {
                    // Skips definitions that are invalid or whose letter already appears among the
                    // system drives, so repeated calls only map what is missing.
                    bMapped = IsDiskMapped(m_DriveDef[i].m_csLocalDrive);
                    if (bHeartBeat == false)
                        m_Logger.WriteLog(IOSRDebugLevel.Debug2, m_DriveDef[i].ToString(), -1);
                    if (m_DriveDef[i].IsValid() && !bMapped)
                    {
                        if (bHeartBeat == false)
                            m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Będzie mapowanie", -1);
                        int iCount = 0;
                        if (m_mapDrive != null)
                        {
                            iCount = m_mapDrive.Length;
                            if (bHeartBeat == false)
                                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Dyski przed mapowaniem: " + m_mapDrive.Length, -1);
                        }
                        else if (bHeartBeat == false)
                            m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Brak dysków przed mapowaniem", -1);

                        // The new NetworkDrive is appended before mapping and stays in m_mapDrive
                        // even if MapDrive throws, so UnMapDrives will also try it.
                        Array.Resize<NetworkDrive>(ref m_mapDrive, iCount + 1);
                        m_mapDrive[iCount] = new NetworkDrive();
                        m_mapDrive[iCount].LocalDrive = m_DriveDef[i].m_csLocalDrive;
                        m_mapDrive[iCount].ShareName = m_DriveDef[i].m_csShare;
                        m_mapDrive[iCount].Force = false;
                        m_mapDrive[iCount].Persistent = true;
                        m_mapDrive[iCount].SaveCredentials = true;
                        try
                        {
                            if (bHeartBeat == false)
                                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Przed m_mapDrive.MapDrive", -1);
                            m_mapDrive[iCount].MapDrive(m_DriveDef[i].m_csUser, m_DriveDef[i].m_csPassword);
                            if (bHeartBeat == false)
                                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Prawa dysku " + m_DriveDef[i].m_csLocalDrive, -1);
                            // The drive's access rules are read only to be logged; an exception
                            // here also marks the drive as failed in Retval.
                            DirectorySecurity security = Directory.GetAccessControl(m_DriveDef[i].m_csLocalDrive);
                            foreach (FileSystemAccessRule rule in security.GetAccessRules(true, true, typeof(NTAccount)))
                            {
                                string csIdentity = rule.IdentityReference.Value;
                                string csRights = rule.FileSystemRights.ToString();
                                if (bHeartBeat == false)
                                    m_Logger.WriteLog(IOSRDebugLevel.Debug2, csIdentity + ":" + csRights, -1);
                            }
                            if (bHeartBeat == false)
                                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Po m_mapDrive.MapDrive", -1);
                            // An earlier drive's failure stays in Retval; a later success does not
                            // overwrite it.
                            if (bHeartBeat == false && Retval.iRetCode == 0)
                                Retval.csMessage = "Mapowanie dysku: " + m_DriveDef[i].m_csLocalDrive + " na udział: " + m_DriveDef[i].m_csShare;
                            // Unlike the surrounding lines, this log call is not gated by
                            // bHeartBeat.
                            m_Logger.WriteLog(IOSRDebugLevel.Debug2, Retval, -1);
                        }
                        catch (Exception ex)
                        {
                            Retval.iRetCode = 1;
                            Retval.csMessage = ex.Message;
                            Retval.csStack = ex.StackTrace;
                            m_Logger.WriteLog(IOSRDebugLevel.Debug2, Retval, -1);
                        }
                    }
                    else if (bHeartBeat == false)
                        m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Bez mapowania\nLocalDrive: " + m_DriveDef[i].m_csLocalDrive + " IsMapped: " + bMapped, -1);
                }
                if (m_mapDrive != null)
                {
                    if (bHeartBeat == false)
                        m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Dyski zmapowane: " + m_mapDrive.Length, -1);
                }
                else if (bHeartBeat == false)
                    m_Logger.WriteLog(IOSRDebugLevel.Debug2, "m_mapDrive = null", -1);
            }
            if (bHeartBeat == false)
                m_Logger.WriteLog(IOSRDebugLevel.Debug, "Koniec MapDrive", -1);
            return Retval;
        }

        /// <summary>
        /// Returns one line per system drive in the form name - type - label. A drive that is not
        /// ready omits the label part, because a null argument formats as empty.
        /// </summary>
        public string GetDiskList()
        {
            string csList = "";
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string csLabel = drive.IsReady ? string.Format(" - {0}", drive.VolumeLabel) : null;
                string csLine = string.Format("{0} - {1}{2}", drive.Name, drive.DriveType, csLabel);
                csList = csList + csLine + "\n";
            }
            return csList;
        }

        /// <summary>
        /// Corrects logger settings first, then checks the link list; subclasses may override it.
        /// </summary>
        public virtual IOSRFullErrorData Validate()
        {
            IOSRFullErrorData Retval = new IOSRFullErrorData();
            if (m_Logger.eEngine == IOSRLoggerEngine.IOSR_FILE && m_Logger.LogPath.Length > 2)
            {
                Retval.csMessage = "Ścieżka do pliku logu ustawiona i włączono logowanie do systemu.";
                m_Logger.WriteLog(IOSRDebugLevel.Debug, Retval, -1);
            }
            // Debug2 is allowed only with file logging; with the system engine the level drops to
            // Debug.
            if (m_Logger.eDebugLevel == IOSRDebugLevel.Debug2 && m_Logger.eEngine == IOSRLoggerEngine.IOSR_SYSTEM)
            {
                Retval.csMessage = "Tak wysoki poziom logowania wymaga zapisu logów do pliku.\n Zmniejszono logowanie do poziomu Debug.";
                m_Logger.WriteLog(IOSRDebugLevel.Information, Retval, -1);
                m_Logger.eDebugLevel = IOSRDebugLevel.Debug;
            }
            // Falls back to the system engine when file logging has no path.
            if (m_Logger.eEngine == IOSRLoggerEngine.IOSR_FILE && m_Logger.LogPath == "")
            {
                Retval.csMessage = "Brak ściezki do pliku logu.";
                m_Logger.WriteLog(IOSRDebugLevel.Debug, Retval, -1);
                m_Logger.eEngine = IOSRLoggerEngine.IOSR_SYSTEM;
            }
            // The logger checks above only change settings, so the return code reflects link
            // problems alone.
            Retval.iRetCode = 0;
            if (DllConfigArr == null)
            {
                Retval.csMessage = "Brak definicji połączenia z bazą danych.";
                Retval.csExplanation = "Brak sekcji Links, klucza ActiveLinks lub definicji bazy danych zdefiniowanej w tym kluczu.";
                Retval.iRetCode = 1;
                m_Logger.WriteLog(IOSRDebugLevel.Error, Retval, -1);
                return Retval;
            }
            // An empty array also yields code 1, but it does not return, and the loop below then
            // has nothing to check.
            if (DllConfigArr.Length == 0)
            {
                Retval.csMessage = "Brak definicji połączenia z bazą danych.";
                Retval.csExplanation = "Brak sekcji Links, klucza ActiveLinks lub definicji bazy danych zdefiniowanej w tym kluczu.";
                Retval.iRetCode = 1;
                m_Logger.WriteLog(IOSRDebugLevel.Error, Retval, -1);
            }
            // Each INVALID link sets code 1, and the message keeps the name of the last such link.
            for (int i = 0; i < DllConfigArr.Length; i++)
            {
                if (DllConfigArr[i].m_Data.m_eType == IOSRConnectType.INVALID)
                {
                    Retval.csMessage = "Nieprawidłowy typ bazy danych w linku: " + DllConfigArr[i].m_LinkName;
                    Retval.iRetCode = 1;
                    m_Logger.WriteLog(IOSRDebugLevel.Error, Retval, -1);
                }
            }
            return Retval;
        }
    }
}
