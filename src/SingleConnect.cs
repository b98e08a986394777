/*
 * Wraps one native connection handle from ConnectPoolCore.dll. OpenConnect stores the handle
 * WebDBConnect returns, CheckConnect validates it and maps the native return code to IOSRErrors,
 * and CloseConnect disconnects and clears it. A zero handle means no connection: CheckConnect
 * reports an error and CloseConnect skips the native call until OpenConnect has produced a handle.
 */
using System;
using System.Runtime.InteropServices;

namespace IOSRCommon
{
    public class SingleConnect
    {
        // connect interface
        public IntPtr m_pDatabase;			// pointer to dll class specific for dll
        public int m_iHandler;					// dll group id
        public IOSRConnectType m_eType;						// dll type
        public bool m_bSingleThread;					// true=only one dll call at a time; false = multiple thread allowed
        public string m_DllPath;					// dll path
        public CLogger m_Logger;
        /// <summary>
        /// The native entry points take strings as ANSI pointers, and ErrMsg carries a message back
        /// from the library.
        /// </summary>
        [DllImport("ConnectPoolCore.dll")]
        private static extern int WebDBDisconnect(IOSRConnectType eType, ref IntPtr pHandle,
            [MarshalAs(UnmanagedType.LPStr)] ref string ErrMsg);

        [DllImport("ConnectPoolCore.dll")]
        private static extern IntPtr WebDBConnect(IOSRConnectType eType, [MarshalAs(UnmanagedType.LPStr)] string csLogin,
                                            [MarshalAs(UnmanagedType.LPStr)] string csPassword, [MarshalAs(UnmanagedType.LPStr)] string csConnectString,
                                            [MarshalAs(UnmanagedType.LPStr)] string csUserCfgPath, [MarshalAs(UnmanagedType.LPStr)] ref string ErrMsg);

        [DllImport("ConnectPoolCore.dll")]
        private static extern int WebDBValidateConnect(IOSRConnectType eType, IntPtr pHandle, [MarshalAs(UnmanagedType.Bool)] bool bHeartBeat,
        [MarshalAs(UnmanagedType.LPStr)] ref string ErrMsg);

        public SingleConnect()
        {
            m_pDatabase = System.IntPtr.Zero;
            m_iHandler = -1;
            m_eType = IOSRConnectType.INVALID;
            m_DllPath = "";
            m_Logger = null;
            m_bSingleThread = true;
        }

        /// <summary>
        /// Leaves m_bSingleThread at its default, false, whereas the parameterless constructor sets
        /// it to true.
        /// </summary>
        public SingleConnect(string csPath, IOSRConnectType eType, int iHandler, ref CLogger Logger)
        {
            m_pDatabase = System.IntPtr.Zero;
            m_iHandler = iHandler;
            m_eType = eType;
            m_DllPath = csPath;
            m_Logger = Logger;


        }

        public void CloseConnect()
        {
            m_Logger.WriteLog(IOSRDebugLevel.Information, "Początek CloseConnect", -1);
            string csOut="";
            // Disconnects only a live handle, and the field is zeroed whatever the return code, so
            // a second call only writes the log lines.
            if (m_pDatabase != IntPtr.Zero)
            {
                int iRet = WebDBDisconnect(m_eType, ref m_pDatabase, ref csOut);
                // A nonzero return logs the message as an error; on success, only a message longer
                // than two characters is logged as information.
                if (iRet != 0)
                    m_Logger.WriteLog(IOSRDebugLevel.Error, csOut, -1);
                else
                    if(csOut.Length > 2)
                        m_Logger.WriteLog(IOSRDebugLevel.Information, csOut, -1);
                m_pDatabase = IntPtr.Zero;
            }
            m_Logger.WriteLog(IOSRDebugLevel.Information, "Koniec CloseConnect", -1);
        }

        public void OpenConnect(string csUser, string csPassword, string csConnectString, string csUserCfgPath, ref string csOut)
        {
            m_Logger.WriteLog(IOSRDebugLevel.Information, "Początek OpenConnect", -1);
            // The handle is stored without a check; a zero result later shows up as IOSR_ERROR
            // from CheckConnect and makes CloseConnect skip the native call.
            m_pDatabase = WebDBConnect(m_eType, csUser, csPassword, csConnectString, csUserCfgPath, ref csOut);
            m_Logger.WriteLog(IOSRDebugLevel.Information, "Koniec OpenConnect", -1);
        }

        public IOSRErrors CheckConnect(ref string csOut)
        {
            return CheckConnect(ref csOut, false);
        }
        /// <summary>
        /// Maps a native return of 0 to IOSR_OK and -5 to IOSR_DB_NOTRESPONDING; any other value, a
        /// zero handle or an exception gives IOSR_ERROR.
        /// </summary>
        public IOSRErrors CheckConnect(ref string csOut,bool bHeartBeat)
        {
            if (bHeartBeat == false)
                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Początek CheckConnect", -1);
            if (m_pDatabase == IntPtr.Zero)
                return IOSRErrors.IOSR_ERROR;
            else
            {
                if( bHeartBeat == false)
                    m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Przed WebDBValidateConnect", -1);
                // SEH and Win32 exceptions are logged at Debug2 even during heartbeats, while
                // other exceptions are logged as errors.
                try
                {
                    // bHeartBeat is passed on to the native check as well as being used here to
                    // quiet logging.
                    int iRet = WebDBValidateConnect(m_eType, m_pDatabase, bHeartBeat, ref csOut);
                    if (bHeartBeat == false)
                        m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Po WebDBValidateConnect; iRet=" + iRet, -1);
                    if (csOut != null && csOut.Length > 0)
                        if( bHeartBeat == false)
                            m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Po csOut: >" + csOut + "<", -1);
                    if (iRet == 0)
                    {
                        return IOSRErrors.IOSR_OK;
                    }
                    if (iRet == -5)
                    {
                        return IOSRErrors.IOSR_DB_NOTRESPONDING;
                    }
                }
                catch (SEHException ex)
                {
                    m_Logger.WriteLog(IOSRDebugLevel.Debug2, ex, -1);
                }
                catch (System.ComponentModel.Win32Exception exWind)
                {
                    m_Logger.WriteLog(IOSRDebugLevel.Debug2, exWind, -1);
                }
                catch (Exception ex)
                {
                    m_Logger.WriteLog(IOSRDebugLevel.Error, "Exception w ValidateConnect", -1);
                    m_Logger.WriteLog(IOSRDebugLevel.Error, ex, -1);
                    m_Logger.WriteLog(IOSRDebugLevel.Error, "Ret: " + IOSRErrors.IOSR_ERROR, -1);
                }
                return IOSRErrors.IOSR_ERROR;
            }
        }   // end of CheckConnect;
    }   // end of class SingleConnect;
}
