// Stand-in for the host ERP's login component (its middle tier), which these machines lack.
// It gives the login that the environment names: HOST_LOGIN_CONNECTSTRING, HOST_LOGIN_PRODUCTNO,
// HOST_LOGIN_CUSTOMERNAME and HOST_LOGIN_SIGNATURE. With no connection string set there is no login.
namespace HostLogin
{
    using System;

    public static class MtsLogin
    {
        /// <summary>
        /// A value of the current login (ConnectString, ProductNo, CustomerName, Signature), or null.
        /// </summary>
        public static string GetValue(string name)
        {
            return Environment.GetEnvironmentVariable("HOST_LOGIN_" + name.ToUpperInvariant());
        }
    }
}
