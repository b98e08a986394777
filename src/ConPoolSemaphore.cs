/*
 * Holds up to two counting semaphores that limit concurrent calls for one connection type: a
 * single-slot one and a multi-slot one, split from the configured initial and maximum counts.
 * Callers pick one through GetSemaphore according to the kind of call, and ReleaseAll frees every
 * slot of both.
 */
using System;
using System.Threading;

namespace IOSRCommon
{
    public class ConPoolSemaphore
    {
        private System.Threading.Semaphore m_SingleThreadSemaphore = null;
        private System.Threading.Semaphore m_MultiThreadSemaphore = null;
        private IOSRConnectType m_eType;

        public ConPoolSemaphore()
        {
            m_SingleThreadSemaphore = null;
            m_MultiThreadSemaphore = null;
            m_eType = IOSRConnectType.INVALID;
        }

        public ConPoolSemaphore(int iInit, int iMax, int iLongOnly, IOSRConnectType eType)
        {
            CreateSemaphores(iInit, iMax, iLongOnly);
            m_eType = eType;
        }

        /// <summary>
        /// With iMax 1 and iLongOnly 0, only the single semaphore exists, and with iLongOnly
        /// nonzero only the multi one exists. Otherwise one slot is single and iMax - 1 are multi:
        /// iInit 3 and iMax 5 give single (1,1) and multi (2,4), while iInit 1 gives single (1,1)
        /// and multi (0,4).
        /// </summary>
        public void CreateSemaphores(int iInit, int iMax, int iLongOnly)
        {
            m_SingleThreadSemaphore = null;
            m_MultiThreadSemaphore = null;
            if (iMax == 1 && iLongOnly == 0)
            {
                m_SingleThreadSemaphore = new Semaphore(iInit, iMax);
            }
            else
            {
                if (iLongOnly == 0)
                {
                    if (iInit <= 1)
                    {
                        m_SingleThreadSemaphore = new Semaphore(iInit, 1);
                        m_MultiThreadSemaphore = new Semaphore(0, iMax - 1);
                    }
                    else
                    {
                        m_SingleThreadSemaphore = new Semaphore(1, 1);
                        m_MultiThreadSemaphore = new Semaphore(iInit - 1, iMax - 1);
                    }
                }
                else
                {
                    m_MultiThreadSemaphore = new Semaphore(iInit, iMax);
                }
            }
        }
        public IOSRConnectType GetSemaphoreType()
        {
            return m_eType;
        }

        /// <summary>
        /// Long-only callers get the multi semaphore, which is null when iLongOnly was 0 and iMax
        /// was 1. Other callers get the single one when they ask for it or when no multi one
        /// exists.
        /// </summary>
        public Semaphore GetSemaphore(int iLongOnly, bool bSingleThread)
        {

            if (iLongOnly == 1)
                return m_MultiThreadSemaphore;
            else
                if (bSingleThread == true || m_MultiThreadSemaphore == null)
                    return m_SingleThreadSemaphore;
                else
                    return m_MultiThreadSemaphore;
        }

        /// <summary>
        /// Releases each semaphore until Release throws at its maximum count, or at once if it is
        /// null, leaving all slots free.
        /// </summary>
        public void ReleaseAll()
        {
            bool bDoLoop = true;
            while (bDoLoop)
            {
                try
                {
                    m_SingleThreadSemaphore.Release();
                }
                catch (Exception)
                {
                    bDoLoop = false;
                }
            }
            bDoLoop = true;
            while (bDoLoop)
            {
                try
                {
                    m_MultiThreadSemaphore.Release();
                }
                catch (Exception)
                {
                    bDoLoop = false;
                }
            }
        }
    }
}
