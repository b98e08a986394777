/*
 * Runs a piece of work on its own thread and blocks the caller until it ends, logging progress
 * every ten seconds under the given token.
 */
using System;
using System.Linq;
using System.Threading;

namespace IOSRCommon
{
    public class IOSRThread
    {
        private CLogger m_Logger;
        public bool m_bThreadAutoRelease = false;
        private Thread m_Thread = null;
        private int m_iToken = -1;

        public IOSRThread(ThreadStart startObj, ref CLogger Logger, ref System.Threading.Semaphore ThreadSemaphore, int iToken, string csName)
        {
            m_Logger = Logger;
            m_iToken = iToken;
            // The worker gets a 4 MB stack and the highest priority.
            m_Thread = new Thread(startObj, 4 * 1024 * 1024);
            if (csName.Length > 0)
                m_Thread.Name = csName;
            else
                m_Thread.Name = "IOSRCommonThread";
            m_Thread.Priority = ThreadPriority.Highest;
            m_bThreadAutoRelease = false;
        }

        public void LockWait(int iToken)
        {
            int i = 0;
            // Join returns early when the thread ends, so the logged time counts started
            // intervals; for example, work lasting 25 s logs 10, 20 and 30.
            while (m_Thread.IsAlive)
            {
                i++;
                m_Thread.Join(10000);
                // Counts the 10 s intervals waited so far.
                int j = i * 10;
                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Czas przygotowywania: " + j + "[s]\n", iToken);
            }
        }

        /// <summary>
        /// Starts the thread, which can only be done once, and waits for it. An abort of the
        /// waiting thread sets m_bThreadAutoRelease but still returns code 0, while any other
        /// exception returns code 1 with the message and stack.
        /// </summary>
        public IOSRFullErrorData LockStart()
        {
            IOSRFullErrorData Retval = new IOSRFullErrorData();

            try
            {
                m_Logger.WriteLog(IOSRDebugLevel.Debug, "Przed wątkiem", m_iToken);
                m_Thread.Start();
                LockWait(m_iToken);
                m_Logger.WriteLog(IOSRDebugLevel.Debug, "Po wątku", m_iToken);
            }
            catch (Exception ex)
            {
                if (ex is System.Threading.ThreadAbortException)
                {
                    m_Logger.WriteLog(IOSRDebugLevel.Debug2, "LockStart ThreadAbortException", m_iToken);
                    m_Logger.WriteLog(IOSRDebugLevel.Error, ex, m_iToken);
                    m_bThreadAutoRelease = true;
                }

                else
                {
                    m_Logger.WriteLog(IOSRDebugLevel.Debug2, "LockStart Exception", m_iToken);
                    m_Logger.WriteLog(IOSRDebugLevel.Error, ex, m_iToken);
                    Retval.iRetCode = 1;
                    Retval.csMessage = ex.Message;
                    Retval.csStack = ex.StackTrace;
                }
            }
            return Retval;
        }
    }
}
