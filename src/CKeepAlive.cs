/*
 * Timer callback that logs the disk list, calls MapDrive on the shared config and appends a
 * timestamped mark line to the file at csPath. Its state lives in static fields, so m_Config and
 * csPath must be set before the first tick.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Threading;


namespace IOSRCommon
{
    public class CKeepAlive
    {
        public static Timer AutoTimer = null;
        public static string csPath = "";
        public static int iDelay = 0;
        public static CConfig m_Config = null;
        private static CLogger m_Logger = null;
        /// <summary>
        /// A non-null state replaces the stored logger, and a null state reuses the logger from an
        /// earlier call.
        /// </summary>
        public static void MyKeepAlive(object state)
        {
            if (state != null)
                m_Logger = (CLogger)state;

            try
            {
                // The random token, from 0 to 99, tags both disk-list lines so they can be matched
                // in the log.
                Random rand = new Random();
                int iToken = rand.Next(0, 100);
                m_Logger.WriteLog(IOSRDebugLevel.Debug2, "Lista dostepnych dysków:", iToken);
                m_Logger.WriteLog(IOSRDebugLevel.Debug2,
                    m_Config.GetDiskList(), iToken);

                m_Config.MapDrive();

                StreamWriter sw = new StreamWriter(csPath, true);
                DateTime myDate = DateTime.Now;
                string myS = myDate.ToString("yyyy-MM-dd HH:mm:ss") + "--- MARK ---";
                sw.WriteLine(myS);
                sw.Close();

            }
            catch (Exception ex)
            {
                // An error is logged only when a logger has been stored.
                if (m_Logger != null)
                    m_Logger.WriteLog(IOSRDebugLevel.Debug2, ex, -1);
            }
        }	
    }
}
