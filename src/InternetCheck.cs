namespace K3QGPTool
{
    using System;
    using System.Net.NetworkInformation;

    public class InternetCheck
    {
        /// <summary>
        /// True when a ping of the host or address answers; false on no answer or any error.
        /// </summary>
        public static bool PingIpOrDomainName(string strIpOrDName)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    return ping.Send(strIpOrDName, 1000).Status == IPStatus.Success;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
