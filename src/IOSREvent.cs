/*
 * Opens or creates named events in the Global namespace, visible across sessions on the machine,
 * and signals, clears or waits on them. SetEvent, ResetEvent and CloseEvent obtain the event
 * through GetIOSREvent, act on it and close their own handle. RegisterEvent keeps its handle in
 * static fields and has the thread pool run a callback when the event is signalled. Errors are
 * written to the logger passed to the constructor.
 */
using System;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;

namespace IOSRCommon
{
    public class EventHandleInfo
    {
        public RegisteredWaitHandle Handle = null;
    }

    /// <summary>
    /// Opens or creates the named system events that signal the document-generation process. Each
    /// call looks the event up again by name; only RegisterEvent keeps its handle, until the next
    /// registration.
    /// </summary>
    public class IOSREvent
    {
        CLogger m_Logger;

        ///////// static //////////////
        static RegisteredWaitHandle Handle = null;
        /// <summary>
        /// These fields are static, so every IOSREvent instance in the AppDomain shares one
        /// registration and one kept event handle; a RegisterEvent call from any instance replaces
        /// both.
        /// </summary>
        static EventWaitHandle KERGHandle = null;
        /////////////////////////////////////

        public IOSREvent(ref CLogger Logger)
        {
            m_Logger = Logger;
        }

        /// <summary>
        /// Returns the existing event from the Global namespace, or creates it there as a manual-reset
        /// event that grants the given account modify, read-permissions and synchronize rights. Returns
        /// null when opening fails for any reason other than the event being absent.
        /// </summary>
        private EventWaitHandle GetIOSREvent(string csEventName, string csEventUser)
        {
            EventWaitHandle newKERGHandle = null;
            Boolean notExist = false;
            Boolean createdNew = false;
            EventWaitHandleAccessRule rule = null;
            String KERGEventName;

            try
            {
                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Otwieram Event.", -1);
                KERGEventName = "Global\\" + csEventName;
                // OpenExisting throws WaitHandleCannotBeOpenedException when no event has this
                // name, which is the only path into the creation branch below.
                newKERGHandle = EventWaitHandle.OpenExisting(KERGEventName);

            }
            catch (WaitHandleCannotBeOpenedException)
            {
                notExist = true;
                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Event nie istnieje.", -1);
            }
            catch (Exception Exc)
            {
                // Any other failure, such as missing access rights, leaves notExist false, so the
                // method returns null without trying to create the event.
                m_Logger.WriteLog(IOSRDebugLevel.Error, Exc, 1);
            }

            if (notExist)
            {
                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Tworzę Event.", -1);
                EventWaitHandleSecurity ewhSecurity = new EventWaitHandleSecurity();
                rule = new EventWaitHandleAccessRule(csEventUser,
                        EventWaitHandleRights.Modify | EventWaitHandleRights.ReadPermissions | EventWaitHandleRights.Synchronize,
                        AccessControlType.Allow);

                ewhSecurity.AddAccessRule(rule);
                KERGEventName = "Global\\" + csEventName;
                // The event starts non-signalled. If another process creates the same name between
                // the failed open and this call, the constructor opens that event instead and
                // createdNew is false.
                newKERGHandle = new EventWaitHandle(false,
                                                    EventResetMode.ManualReset,
                                                    KERGEventName,
                                                    out createdNew,
                                                    ewhSecurity);
            }

            return newKERGHandle;
        }

        public void SetEvent(string csEventName, string csEventUser)
        {
            EventWaitHandle newKERGHandle = null;
            try
            {
                newKERGHandle = GetIOSREvent(csEventName, csEventUser);
            }
            catch (Exception Exc)
            {
                m_Logger.WriteLog(IOSRDebugLevel.Error, Exc, -1);
            }

            if (newKERGHandle != null)
            {
                // Being manual-reset, the event stays signalled for every waiter until ResetEvent
                // clears it.
                newKERGHandle.Set();
                // Closing this handle leaves the event in place while another handle, such as the
                // one RegisterEvent keeps, still refers to it.
                newKERGHandle.Close();
            }
            else
                m_Logger.WriteLog(IOSRDebugLevel.Information, "Podsystem generowania dokumentów nie uruchomiony.", -1);
        }

        public void ResetEvent(string csEventName, string csEventUser)
        {
            EventWaitHandle newKERGHandle = null;
            try
            {
                newKERGHandle = GetIOSREvent(csEventName, csEventUser);
            }
            catch (Exception Exc)
            {
                m_Logger.WriteLog(IOSRDebugLevel.Error, Exc, -1);
            }

            if (newKERGHandle != null)
            {
                newKERGHandle.Reset();
                newKERGHandle.Close();
            }
            else
                m_Logger.WriteLog(IOSRDebugLevel.Information, "Podsystem generowania dokumentów nie uruchomiony.", -1);
        }

        public void CloseEvent(string csEventName, string csEventUser)
        {
            EventWaitHandle newKERGHandle = null;
            try
            {
                newKERGHandle = GetIOSREvent(csEventName, csEventUser);
            }
            catch (Exception Exc)
            {
                m_Logger.WriteLog(IOSRDebugLevel.Error, Exc, 1);
            }

            if (newKERGHandle != null)
            {
                // Closes only the handle just obtained; the static handle kept by RegisterEvent is
                // left open.
                newKERGHandle.Close();
            }
            else
                m_Logger.WriteLog(IOSRDebugLevel.Information, "Podsystem generowania dokumentów nie uruchomiony.", -1);
        }

        public void RegisterEvent(string csEventName, string csEventUser, WaitOrTimerCallback callback)
        {
            EventWaitHandle newKERGHandle = null;

            if (Handle != null)
            {
                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Usuwam event", -1);
                // Cancels the previous wait so its callback is not run for the new registration.
                // The field is reassigned only if a new wait is registered below.
                Boolean unregistered = Handle.Unregister(null);
                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Event ununięty: " + unregistered.ToString(), -1);
            }

            try
            {
                newKERGHandle = GetIOSREvent(csEventName, csEventUser);
                // The earlier registration's handle is closed once the new one holds the event open.
                if (KERGHandle != null) KERGHandle.Close();
                KERGHandle = newKERGHandle;
                if (newKERGHandle == null) m_Logger.WriteLog(IOSRDebugLevel.Debug2, "newKERGHandle == null.", -1);
                // A null callback also takes the else branch: the handle is kept but no wait is
                // registered.
                if (newKERGHandle != null && callback != null)
                {
                    m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Rejestruję nowy Event.", -1);
                    // executeOnlyOnce is true and the timeout infinite, so the callback runs at
                    // most once, when the event is signalled; RegisterEvent must be called again
                    // to wait once more.
                    Handle = ThreadPool.RegisterWaitForSingleObject(newKERGHandle, callback, null, Timeout.Infinite, true);
                }
                else
                    m_Logger.WriteLog(IOSRDebugLevel.Information, "Podsystem generowania dokumentów nie uruchomiony.", -1);
            }
            catch (Exception Exc)
            {
                m_Logger.WriteLog(IOSRDebugLevel.Error, Exc, 1);
            }
        }
    }

}
