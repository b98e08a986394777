/*
 * Holds a single SoapException in a static field shared process-wide.
 */
using System.Web.Services.Protocols;

namespace IOSRCommon
{
    public static class IOSRException
    {
        public static SoapException m_GPF;
    }
}
