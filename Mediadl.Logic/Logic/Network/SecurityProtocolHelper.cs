using System.Net;

namespace Mediadl.Logic.Network
{
    public static class SecurityProtocolHelper
    {
        /// <summary>Allows only TLS 1.2 and 1.3 for the legacy WebRequest stack.</summary>
        public static void Setup()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
        }
    }
}
