using System;
using System.Threading;
using System.Web.Services.Protocols;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Security.Permissions;
using System.Web.Services;
using System.Runtime.Remoting;
using System.IO;

namespace IOSRCommon
{
	/// <summary>
	/// Summary description for ConnectPool.
	/// </summary>
	public class ConnectPool
	{
		private CConfig m_MainConfig;
		private CLogger m_Logger;
		public ConPoolSemaphore[] m_Semaphores = null;
		public SingleConnect[] m_Connects = null;
		private System.Threading.Semaphore m_LocalSemaphore = new System.Threading.Semaphore (1,1);
		private System.Threading.Semaphore m_ReInitSemaphore = new System.Threading.Semaphore (1,1);

		[DllImport("ConnectPoolCore.dll")]
		private static extern int DllInit(ref CDllConfig.DllConfigStc data, [MarshalAs(UnmanagedType.LPStr)] out string csConnectString, [MarshalAs(UnmanagedType.LPStr)] out string csUserCfg, [MarshalAs(UnmanagedType.LPStr)] ref string ErrMsg);
		[DllImport("ConnectPoolCore.dll")]
		private static extern void DllRelease (IOSRConnectType eType);
	
		[DllImport("ConnectPoolCore.dll")]
		private static extern bool WebDBIsLocked(System.IntPtr pHandler, [MarshalAs(UnmanagedType.I4)] ref int iSize, [MarshalAs(UnmanagedType.Bool)] bool bHeartBeat);
	
		[DllImport("ConnectPoolCore.dll")]
		private static extern void WebDBLock(System.IntPtr pHandler);
	
		[DllImport("ConnectPoolCore.dll")]
		private static extern bool WebDBUnlock(System.IntPtr pHandler, [MarshalAs(UnmanagedType.Bool)] bool bHeartBeat);

		/// <summary>
		/// C/tor.
		/// </summary>
		/// <param name="MainConfig">Current configuration.</param>
		/// <param name="Logger">Current logger.</param>
		public ConnectPool(ref CConfig MainConfig, ref CLogger Logger)
		{
			m_MainConfig = MainConfig;
			m_Logger = Logger;
		}
	
		/// <summary>
		/// Initialises single DLL
		/// <param name="Data">Configuration the initialisation is based on.</param>
		/// <param name="csOut">Information string output.</param>
		/// </summary>
		public int DllInit(ref CDllConfig Data, ref string csOut)
		{
			int		iRetCode = 0;
			string csConnectString;
			string csUserCFG;
			CDllConfig.DllConfigStc  TmpStc;
		
			TmpStc = Data.GetDllConfigStc();
			try
			{
				m_Logger.WriteLog(IOSRDebugLevel.Debug, "Przed DllInit");
				iRetCode = DllInit(ref TmpStc, out csConnectString, out csUserCFG, ref csOut);
				Data.m_Data.m_csConnectString = csConnectString;
				Data.m_Data.m_csMapaUserCfg = csUserCFG;
				Data.m_Data.m_csUser = TmpStc.m_csUser;
				m_Logger.WriteLog(IOSRDebugLevel.Debug, "Po DllInit");
				m_Logger.WriteLog(IOSRDebugLevel.Debug2, "DLL Init iRet: " + iRetCode.ToString());
				return iRetCode;
			}
			catch (System.Exception ex)
			{
				CWebException X = new CWebException(ex.Message);
				throw X;
			}
		}

		/// <summary>
		/// Initialises configured databases. 
		/// </summary>
		public void Initialize()
		{
			int		iCfgCtr;
			int		i;
			int		iRetCode = 0;
			string	csInfoStr = "";
			bool	bLoaded = false;
		
			// Each configured library adds one ConPoolSemaphore and m_iMaximumCount connection
			// slots; for example a second library with maximum 5 after a first with 3 gets slots
			// 3..7 and handlers 4..8.
			for (iCfgCtr = 0; iCfgCtr < m_MainConfig.DllConfigArr.Length; iCfgCtr++)
			{
				iRetCode = this.DllInit(ref m_MainConfig.DllConfigArr[iCfgCtr], ref csInfoStr);
				CDllConfig.DllConfigStc  TmpStc = m_MainConfig.DllConfigArr[iCfgCtr].GetDllConfigStc();
				// A return code above 1 means the library failed and is skipped; 1 means it loaded
				// with a message worth logging.
				if (iRetCode > 1)
				{
					m_Logger.WriteLog(IOSRDebugLevel.Information, csInfoStr);
					continue;
				}
				if (iRetCode == 1)
				{
					m_Logger.WriteLog(IOSRDebugLevel.Information, csInfoStr);
				}
				//lets check if the ConPoolSemaphores array has a record for a proper database. Add if necessary
				if (m_Semaphores == null)
					i = 0;
				else
					i = m_Semaphores.Length;
				Array.Resize(ref m_Semaphores, i + 1 );
				m_Semaphores[i] = new ConPoolSemaphore(TmpStc.m_iMaximumCount, TmpStc.m_iMaximumCount, TmpStc.m_iLongOnly, TmpStc.m_eType);
				//lets "load" the connects from the dlls into the connect pool
				if (m_Connects == null)
					i = 0;
				else
					i = m_Connects.Length;
				Array.Resize(ref m_Connects, i + TmpStc.m_iMaximumCount );
			
				for (int j = i; j < i + TmpStc.m_iMaximumCount; j++)
				{
					csInfoStr = "";
					m_Connects[j] = new SingleConnect(TmpStc.m_csDllPath, TmpStc.m_eType, j + 1, ref m_Logger);
					// Only the first m_iInitialCount slots of the library are opened now; the rest
					// are opened on first use.
					if (j - i < TmpStc.m_iInitialCount) // j - records 
					{
						m_Logger.WriteLog(IOSRDebugLevel.Debug, "Przed OpenConnect");
						m_Connects[j].OpenConnect (TmpStc.m_csUser, TmpStc.m_csPasword, TmpStc.m_csConnectString, TmpStc.m_csMapaUserCfg, ref csInfoStr);
						m_Logger.WriteLog(IOSRDebugLevel.Debug, "Po OpenConnect");
						if (csInfoStr != null && csInfoStr.Length > 0)
						{
							m_Logger.WriteLog(IOSRDebugLevel.Information, csInfoStr);
						}
						if (m_Connects[j].m_pDatabase != System.IntPtr.Zero)
						{
							m_Logger.WriteLog(IOSRDebugLevel.Information,"Załadowano plik " + TmpStc.m_csDllPath);
							bLoaded = true;
						}
					}
				}
				m_Logger.WriteLog(IOSRDebugLevel.Debug2, "bLoaded: " + bLoaded.ToString());
			}
			// Initialization fails only when no connection of any library opened.
			if (!bLoaded) 
			{
				m_Logger.WriteLog(IOSRDebugLevel.Warning, "Nie załadowano żadnej biblioteki do obsługi baz danych. Brak połączenia z bazą danych");
				CWebException X = new CWebException("Nie załadowano żadnej biblioteki do obsługi baz danych. Brak połączenia z bazą danych");
				throw X;
			}
		}

		public static void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
		{
		}


		/// <summary>
		/// Releases resources.
		/// </summary>
		public void ClosePool()
		{
			m_Logger.WriteLog(IOSRDebugLevel.Debug, "Poczatek ClosePool");
			m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Zwalnianie semaforów");
			// Semaphores are released first, then connections closed, then libraries released;
			// each step logs errors and continues.
			if (m_Semaphores != null)
			for (int i = 0; i < m_Semaphores.Length; i++)
			{
				try
				{
				m_Semaphores[i].ReleaseAll();
				}
				catch (System.Threading.SemaphoreFullException sFE)
				{
					m_Logger.WriteLog(IOSRDebugLevel.Error, sFE.Message);
					IOSRFullErrorData oErrData = new IOSRFullErrorData();
					oErrData.iRetCode = 1;	
					oErrData.csMessage = sFE.Message;
					oErrData.csStack = sFE.StackTrace;
				}
			}
			m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Zwalnianie konektów");
			if (m_Connects != null)
			for (int i = 0; i < m_Connects.Length; i++)
			{
				try
				{
				m_Connects[i].CloseConnect();	
				}
				catch (System.Exception ex)
				{
					m_Logger.WriteLog(IOSRDebugLevel.Error, "CloseConnect returned Exception");
					m_Logger.WriteLog(IOSRDebugLevel.Error, ex);
					IOSRFullErrorData oErrData = new IOSRFullErrorData();
					oErrData.iRetCode = 1;	
					oErrData.csMessage = ex.Message;
					oErrData.csStack = ex.StackTrace;
				}
			}
			m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Zwalnianie DLLek");
			if (m_MainConfig.DllConfigArr != null)
			for (int iCfgCtr = 0; iCfgCtr < m_MainConfig.DllConfigArr.Length; iCfgCtr++)
			{
				try
				{
					DllRelease(m_MainConfig.DllConfigArr[iCfgCtr].m_Data.m_eType);
				}
				catch (System.Exception ex)
				{
					m_Logger.WriteLog(IOSRDebugLevel.Error, ex);
					IOSRFullErrorData oErrData = new IOSRFullErrorData();
					oErrData.iRetCode = 1;	
					oErrData.csMessage = ex.Message;
					oErrData.csStack = ex.StackTrace;
				}
			}
			m_Connects = null;
			m_Semaphores  = null;
			m_Logger.WriteLog(IOSRDebugLevel.Debug, "Koniec ClosePool");
		}

		private System.Threading.Semaphore GetSemaphore(IOSRConnectType eType, bool bSingleThread)
		{
			if (m_Semaphores == null)
			{
				m_Logger.WriteLog(IOSRDebugLevel.Critical, "Brak zdefiniowanego semafora");
				CWebException X = new CWebException("Brak połączenia z bazą danych");
				throw X;
			}
			int iLongOnly = 0;
			for (int i = 0; i < m_MainConfig.DllConfigArr.Length; i++)
			{
				if (m_MainConfig.DllConfigArr[i].m_Data.m_eType == eType)
				{
					// m_iLongOnly of the first configuration entry of the type picks the
					// semaphore.
					iLongOnly = m_MainConfig.DllConfigArr[i].m_Data.m_iLongOnly;
					break;
				}
			}
			for (int i = 0; i < m_Semaphores.Length; i++)
			{
				if (m_Semaphores[i].GetSemaphoreType() == eType)
				{
					return (m_Semaphores[i].GetSemaphore(iLongOnly, bSingleThread));
				}
			}
			m_Logger.WriteLog(IOSRDebugLevel.Critical, "Błędny typ zdefiniowanego semafora");
			CWebException X1 = new CWebException("Brak połączenia z bazą danych");
			throw X1;
		}

		/// <summary>
		/// Returns a free connect handler of a given type.
		/// </summary>
		/// <param name="eType">Tpe of a connect.</param>
		/// <param name="bSingleThread">True - only this thread is supposed to use this connect. False - something else is going to use it.</param>
		/// <param name="iHandler">Connect handler</param>
		/// <returns></returns>
		//http://www.microsoft.com/mspress/books/sampchap/4153.asp
		public IntPtr GetConnect(IOSRConnectType eType, bool bSingleThread, ref int iHandler)
		{
			return GetConnect(eType, bSingleThread, ref iHandler, false);
		}

		/// <summary>
		/// Returns a free connect handler of a given type.
		/// </summary>
		/// <param name="eType">Tpe of a connect.</param>
		/// <param name="bSingleThread">True - only this thread is supposed to use this connect. False - something else is going to use it.</param>
		/// <param name="iHandler">Connect handler</param>
		/// <param name="bHeartBeat">>Czy jest to wywołanie z hartbeat</param>
		/// <returns></returns>
		//http://www.microsoft.com/mspress/books/sampchap/4153.asp
		public IntPtr GetConnect(IOSRConnectType eType, bool bSingleThread, ref int iHandler, bool bHeartBeat)
		{
			if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "Poczatek GetConnect");
			int iPos;
			string csInfoString = "";
			System.Threading.Semaphore Semaphore = null;
			bool mustReleaseSemaphore = false;
			bool bLocalLocked = false;
			// m_GPF is set while RemapDiscs rebuilds the pool; new requests fail fast instead of
			// taking connections that are about to be closed.
			if (IOSRException.m_GPF != null)
				throw (IOSRException.m_GPF);

			try
			{
				try
				{
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Przed Semafor pilnujący, czy nie przekroczono wykorzystania dozwolonej puli konektów");
					Semaphore = GetSemaphore (eType, bSingleThread);
					// The wait is capped at 120000 ms (two minutes); on timeout the exception
					// carries a "TimeOutException" entry in Data so callers can tell a busy pool
					// from a broken database.
					if (!Semaphore.WaitOne(120000, false))
					{
						CWebException X = new CWebException("System zajęty. Proszę spróbować później.");
						X.Data.Add("TimeOutException", 1);
						throw X;
					}
				}
				catch (CWebException Ex)
				{
					throw Ex;
				}
				// From here until the connection is locked, the slot taken by WaitOne is given back
				// in the finally block if anything throws.
				mustReleaseSemaphore = true;
				if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Po Semafor pilnujący, czy nie przekroczono wykorzystania dozwolonej puli konektów");
				// Checked again after the possibly long wait, since a remap may have started
				// meanwhile.
				if (IOSRException.m_GPF != null)
					throw (IOSRException.m_GPF);

				if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Przed m_LocalSemaphore");
				// m_LocalSemaphore is a 1-count semaphore acting as a mutex around index
				// selection, check and lock; the finally block releases it only once this wait has
				// taken it.
				m_LocalSemaphore.WaitOne();
				bLocalLocked = true;
				if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Po m_LocalSemaphore");
			
				if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "Przed GetFreeConnectIdx");
				iPos = GetFreeConnectIdx(eType, bHeartBeat);
				if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "Po GetFreeConnectIdx; iIdx = " + iPos.ToString());
				if (iPos >= 0)
				{
					csInfoString = "";
					//sprawdz czy odpowiedni connect zdąży recconnected()ać jak bedzie trzebaa
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "Przed CheckConnect");
					IOSRErrors eRes = m_Connects[iPos].CheckConnect(ref csInfoString, bHeartBeat);
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "Po CheckConnect:" + eRes.ToString());
					//sprawdz czy udostepniony dysk z plikami ciagle jest zamapowany i czy jest dostep do pliku - gdyby się podłączyło cos za długo i byśmy wypadli z mapowania to połaczenia do bazy są ok ale chodzi o headera i lob dostepny z pliku
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "Sprawdzam, czy widać DLLkę: " + m_Connects[iPos].m_DllPath);
					// Refresh forces a fresh look at the file so that a share dropped since the
					// FileInfo was built is reported as missing.
					FileInfo TmpFileInfo = new FileInfo(m_Connects[iPos].m_DllPath);
					TmpFileInfo.Refresh();
					bool FileExists = TmpFileInfo.Exists;
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "FileExists: " + FileExists.ToString());
					try
					{
						// Access rules are only gathered for logging; any failure here is logged
						// and never stops the request.
						if (!bHeartBeat)
						{
							m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Prawa dostępu do pliku: " + m_Connects[iPos].m_DllPath);
							DirectoryInfo dInfo = new DirectoryInfo(m_Connects[iPos].m_DllPath);
							DirectorySecurity dSecurity = dInfo.GetAccessControl();
							string csAccessInfo = "";
							foreach (FileSystemAccessRule rule in dSecurity.GetAccessRules(true, true, typeof(NTAccount)))
							{
								string ruleIdentity;
								try
								{
									ruleIdentity = rule.IdentityReference.Translate(typeof(NTAccount)).Value;
								}
								catch
								{
									ruleIdentity = rule.IdentityReference.Value;
								}

								string rightsString = rule.FileSystemRights.ToString();

								csAccessInfo += ruleIdentity + ":" + rightsString + "\n";
							}
							m_Logger.WriteLog(IOSRDebugLevel.Debug2, csAccessInfo);
						}
					}
					catch (UnauthorizedAccessException unEx)
					{
						m_Logger.WriteLog(IOSRDebugLevel.Debug2, unEx);
					}
					catch (Exception gEx)
					{
						m_Logger.WriteLog(IOSRDebugLevel.Debug2, gEx);
					}
					
					if (!FileExists) if (!bHeartBeat) m_Logger.WriteLog (IOSRDebugLevel.Debug, "Nie widać");
					// A connection is reinitialised only when it was opened before (non-zero
					// handle) and either the library file is no longer visible or CheckConnect did
					// not return IOSR_OK; a missing file also requests a drive remap.
					if ((!FileExists || eRes != IOSRErrors.IOSR_OK) && m_Connects[iPos].m_pDatabase != System.IntPtr.Zero)
					{
						if (!bHeartBeat) m_Logger.WriteLog (IOSRDebugLevel.Debug, "Reinicjuję połączenie");
						try
						{
							ReInitConnect (m_Connects[iPos].m_iHandler, m_Connects[iPos].m_eType, !FileExists);
							// After the reinit the connection is good only if its handle is open; a
							// slot left unopened by a rebuilt pool or a failed reopen goes to the
							// OpenConnect branch below.
							eRes = m_Connects[iPos].m_pDatabase != System.IntPtr.Zero ? IOSRErrors.IOSR_OK : IOSRErrors.IOSR_ERROR;
						}
						catch (System.Exception ex)
						{
							if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Error, ex);
							throw (ex);
						}
					}
					else 
						if (!bHeartBeat) m_Logger.WriteLog (IOSRDebugLevel.Debug, "Widać" + eRes.ToString());
				
					// Reached when the handle is zero (never opened, closed earlier or left so by a
					// reinit) or the check failed without a reinit; the connection is reopened from the
					// configuration entry of its type.
					if (eRes != IOSRErrors.IOSR_OK) // Coś jest nie tak z połączeniem
					{ //Init connection 
						int iConfigIdx;
						iConfigIdx = m_MainConfig.GetConfig(m_Connects[iPos].m_eType);
						if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "GetConfig: " + iConfigIdx.ToString());
						if (iConfigIdx >= 0)
						{
							if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "Przed OpenConnect");
							m_Connects[iPos].OpenConnect(m_MainConfig.DllConfigArr[iConfigIdx].m_Data.m_csUser, m_MainConfig.DllConfigArr[iConfigIdx].m_Data.m_csPasword, m_MainConfig.DllConfigArr[iConfigIdx].m_Data.m_csConnectString, m_MainConfig.DllConfigArr[iConfigIdx].m_Data.m_csMapaUserCfg, ref csInfoString);
							if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "Po OpenConnect");
							// OpenConnect reports failure by leaving the handle zero; its info
							// text becomes the exception message.
							if (m_Connects[iPos].m_pDatabase == System.IntPtr.Zero)
							{
								CWebException X = new CWebException (csInfoString);
								throw X;
							}
						}
						else
						{
							CWebException X = new CWebException ("Brak możliwości połączenia z baza danych");
							throw X;
						}
					}

					//Lock connection
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "Przed WebDBLock");
					// The native lock marks the connection as in use; GetFreeConnectIdx skips
					// connections whose lock count is above zero, and ReleaseConnect undoes this
					// lock.
					WebDBLock(m_Connects[iPos].m_pDatabase);
					mustReleaseSemaphore = false;
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "Po WebDBLock");
					iHandler = m_Connects[iPos].m_iHandler;
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug, "iHandler: " + iHandler.ToString());
					m_Connects[iPos].m_bSingleThread = bSingleThread;
					return m_Connects[iPos].m_pDatabase;
				}
				else // pos == -1
				{
					bool bDestroy = false;
					// if all the connections are locked we are obviously lost - we need to report an error
					// and release accquired semaphore
					for (int i = 0; i < m_Connects.Length; i++)
					{
						if (m_Connects[i].m_eType == eType)
						{
							bDestroy = true;
							break;
						}
					}
					// This branch decides on the slot itself.
					mustReleaseSemaphore = false;
					if (!bDestroy)
						Semaphore.Release();//pilnowanie odpowiedniego zwalniania semafora
					m_Logger.WriteLog(IOSRDebugLevel.Error, "Nie znaleziono wolnego konetu danego typu.");
					CWebException X = new CWebException ("Brak możliwości połączenia z bazą danych");
					throw X;
				}
			}
			catch (System.Exception ex)
			{
				if (!bHeartBeat)
				{
					m_Logger.WriteLog(IOSRDebugLevel.Error, "Baza danych zajęta.");
					m_Logger.WriteLog(IOSRDebugLevel.Error, ex);
				}
				throw (ex);
			}
			finally
			{
				try
				{
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Przed m_LocalSemaphore.Release");
					if (bLocalLocked) m_LocalSemaphore.Release();
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Po m_LocalSemaphore.Release");
				}
				catch (System.Exception ex)
				{
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Error, ex);
				}
				if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug,"Koniec GetConnect");
				// Set while a failure would otherwise lose the slot taken by WaitOne.
				if (mustReleaseSemaphore)
					Semaphore.Release();
			}
		}
	
		/// <summary>
		/// Releases an acquired connect
		/// </summary>
		/// <param name="iHandler">Connect handle.</param>
		public void ReleaseConnect(int iHandler)
		{
			ReleaseConnect(iHandler, false);
		}

		/// <summary>
		/// Releases an acquired connect
		/// </summary>
		/// <param name="iHandler">Connect handle.</param>
		/// <param name="bHeartBeat">Czy wywolane z hearbeat</param>
		public void ReleaseConnect(int iHandler, bool bHeartBeat)
		{
			if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug,"Poczatek ReleaseConnect");
			int	iIdx, j = 0;
			bool bDoWork = false;
			
			iIdx = GetConnectIdx(iHandler);
			if (iIdx >= 0)
			{
				string csInfoString = "";
				m_Connects[iIdx].CheckConnect(ref csInfoString, bHeartBeat);
				// The lock count returned in j decides whether to unlock; a connection that is not
				// locked is left alone and no semaphore slot is released, so a double release does
				// not add an extra slot.
				bDoWork = WebDBIsLocked(m_Connects[iIdx].m_pDatabase, ref j, bHeartBeat);
				if (j > 0)
				{
					bDoWork = WebDBUnlock(m_Connects[iIdx].m_pDatabase, bHeartBeat);
					try
					{
						// The pool semaphore taken in GetConnect is given back here; failures are
						// only logged.
						GetSemaphore (m_Connects[iIdx].m_eType, m_Connects[iIdx].m_bSingleThread).Release();
					}
					catch (System.Exception ex)
					{
						m_Logger.WriteLog(IOSRDebugLevel.Error, ex);
					}
				}
			}
			else
			{
				m_Logger.WriteLog(IOSRDebugLevel.Error, "Błędnie przekazany handler konekta");
			}
			if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug,"Koniec ReleaseConnect");
		}
	
		/// <summary>
		/// Remaps disks after they have been disconnected, but only if they are stil accessible.
		/// Handle with care - it closes all opened DLLs' connections and then remaps and reopens them.
		/// </summary>
		private void RemapDiscs()
		{
			bool bLocked = false;
			bool bConnected = false;
			int iLocked = 0;
			
			try
			{
				if (IOSRException.m_GPF != null)
					throw (IOSRException.m_GPF);
				// m_ReInitSemaphore allows one remap at a time.
				m_ReInitSemaphore.WaitOne();
				bLocked = true;
				CWebException X = new CWebException("Reinicjacja systemu");
				// Setting the global fault makes GetConnect and RemapDiscs reject callers until
				// the rebuild ends; it is cleared on both success and failure.
				IOSRException.m_GPF = X.RaiseSoapException("Global", FaultCode.Reinit);
				bool bWaitForConnects = true;
				bool bWait = false;
				// Connections still locked by a request are waited for in 500 ms steps; only idle
				// ones are closed, and there is no upper bound on the wait.
				while(bWaitForConnects)
				{
					bWait = false;
					for (int i = 0; i < m_Connects.Length; i++)
					{
						if (m_Connects[i].m_pDatabase != System.IntPtr.Zero)
						{
							bConnected = WebDBIsLocked(m_Connects[i].m_pDatabase, ref iLocked, false);
							if (!bConnected)
							{
								try
								{
									m_Connects[i].CloseConnect();
								}
								catch (System.Exception)
								{
								}
								m_Connects[i].m_pDatabase = System.IntPtr.Zero;
							}
							else
								bWait = true;//czekaj na zakonczenie obslugi
						}
					}
					if (bWait)
					{
						System.Threading.Thread.Sleep(500);
					}
					else
						bWaitForConnects = false;
				}
				// Every library is released and the connection array emptied before drives are
				// remapped, because the library files live on the mapped shares.
				for (int i = 0; i < m_MainConfig.DllConfigArr.Length; i++)
					DllRelease(m_MainConfig.DllConfigArr[i].m_Data.m_eType);
				Array.Resize(ref m_Connects, 0);
				m_Logger.WriteLog(IOSRDebugLevel.Debug, "UnMapDrive");
				m_MainConfig.UnMapDrives();
				if (m_MainConfig.m_DriveDef != null && m_MainConfig.m_DriveDef.Length > 0)
				{
					m_Logger.WriteLog(IOSRDebugLevel.Debug, "Przed mapowaniem dysków");
					m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Lista dostepnych dysków:");
					m_Logger.WriteLog(IOSRDebugLevel.Debug2, m_MainConfig.GetDiskList());
					m_MainConfig.MapDrive();
					m_Logger.WriteLog(IOSRDebugLevel.Debug, "Po mapowaniu dysków");
					m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Lista dostepnych dysków:");
					m_Logger.WriteLog(IOSRDebugLevel.Debug2, m_MainConfig.GetDiskList());
				}
				else
					m_Logger.WriteLog(IOSRDebugLevel.Debug, "Bez mapowania dysków");
				// Initialize rebuilds the pool from scratch and throws if no library loads.
				Initialize();
				IOSRException.m_GPF = null;
			}
			catch (System.Exception ex)
			{
				m_Logger.WriteLog(IOSRDebugLevel.Error, ex);
				IOSRException.m_GPF = null;
				throw (ex);
			}
			finally
			{
				if (bLocked)
				m_ReInitSemaphore.Release();
			}
		}

		/// <summary>
		/// Re connects or re Reinitialises the connection.
		/// </summary>
		public void ReInitConnect(int iHandler, IOSRConnectType eType, bool bRemap)
		{
			int	iLocked = 0;
			bool	bConnected = false;
			// A random tag from 0 to 99 groups the log lines of one reinit so concurrent reinits
			// can be told apart.
			Random oRand = new Random();
			int iToken = oRand.Next(0, 100);
			m_Logger.WriteLog(IOSRDebugLevel.Debug, "##### Exception. Reinicjacja połączenia #####", iToken);
			m_Logger.WriteLog(IOSRDebugLevel.Debug, "Poczatek ReInitConnect", iToken);
			int iIdx;
			// A failing CloseConnect is taken as a sign the library files are unreachable and
			// escalates to a full remap.
			bool mustRemap = bRemap;
		
			iIdx = GetConnectIdx(iHandler);
			if (iIdx >= 0)
			{
				bConnected = WebDBIsLocked(m_Connects[iIdx].m_pDatabase, ref iLocked, false);
				if (iLocked > 0)
				{
					bConnected = WebDBUnlock(m_Connects[iIdx].m_pDatabase, false);
				}
				try
				{
					m_Connects[iIdx].CloseConnect();
				}
				catch (System.Exception)
				{
					mustRemap = true;
				}
				m_Connects[iIdx].m_pDatabase = System.IntPtr.Zero;
			}
			if (mustRemap)
				RemapDiscs();
			else
			{
				// Reopens only the one connection at iIdx, using the configuration of the matching
				// type.
				for (int i = 0; i < m_MainConfig.DllConfigArr.Length; i++)
				{
					if (m_MainConfig.DllConfigArr[i].m_Data.m_eType == eType)
					{
						string csErr = "";
						m_Connects[iIdx].OpenConnect(m_MainConfig.DllConfigArr[i].m_Data.m_csUser, 
													m_MainConfig.DllConfigArr[i].m_Data.m_csPasword, 
													m_MainConfig.DllConfigArr[i].m_Data.m_csConnectString, 
													m_MainConfig.DllConfigArr[i].m_Data.m_csMapaUserCfg, 
													ref csErr);
					}
				}
			}
			m_Logger.WriteLog(IOSRDebugLevel.Debug, "Koniec ReInitConnect", iToken);
			m_Logger.WriteLog(IOSRDebugLevel.Debug, "#################################", iToken);
		}

		/// <summary>
		/// Returns a free connect index from PoolList.
		/// </summary>
		/// <returns></returns>
		private int GetFreeConnectIdx(IOSRConnectType eType, bool bHeartBeat)
		{
			if (!bHeartBeat)
			{
				m_Logger.WriteLog(IOSRDebugLevel.Information, "Początek GetFreeConnectIdx");
				m_Logger.WriteLog(IOSRDebugLevel.Debug2, "eType: " + eType.ToString());
			}
			int j = 0;
			bool bLocked = false;
			
			// An empty pool, as left by a failed remap, is rebuilt on demand; if that fails the
			// caller sees -1 as "no free connection".
			if (m_Connects == null || m_Connects.Length == 0)
			{
				try
				{
					Initialize();
				}
				catch(System.Exception ex)
				{
					m_Logger.WriteLog(IOSRDebugLevel.Debug2, ex);
					return -1;
				}
			}
			for (int i = 0; i < m_Connects.Length; i++)
			{
				if (m_Connects[i].m_pDatabase != System.IntPtr.Zero) // jak jest podłączony to czy jest wolny
				{
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "m_pDatabase != null");
					bLocked = WebDBIsLocked(m_Connects[i].m_pDatabase, ref j, bHeartBeat);
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "bLocked: " + bLocked.ToString() + " j: " + j.ToString() + "eType: " + m_Connects[i].m_eType.ToString() );
					// A connection is free when its native lock count is zero; an unopened slot of
					// the right type is also returned and opened by the caller.
					if (m_Connects[i].m_eType == eType && j == 0)
						return i;
				}
				else if (eType == m_Connects[i].m_eType && m_Connects[i].m_pDatabase == System.IntPtr.Zero)
				{
					if (!bHeartBeat) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "m_pDatabase == null");
					return i;
				}
			}
			return -1;
		}


		/// <summary>
		/// Returns connect index.
		/// </summary>
		/// <param name="iHandler"></param>
		/// <returns></returns>
		private int GetConnectIdx(int iHandler)
		{
			// Handlers are the 1-based slot numbers assigned in Initialize; -1 means the handler
			// is unknown.
			if (m_Connects == null)
				return -1;
			for (int i = 0; i < m_Connects.Length; i++)
			{
				if (m_Connects[i].m_iHandler == iHandler)
					return i;
			}
			return -1;
		}
	}
}
