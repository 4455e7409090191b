namespace K3QGPTool
{
    using HostLogin;

    /// <summary>
    /// The current login, as the host's login component gives it.
    /// </summary>
    public class CRefHelpercs
    {
        public static string ConnectString;

        /// <summary>
        /// Asks the host's middle tier for the current login. False when the host gives none.
        /// </summary>
        public static bool CheckMts()
        {
            string connectString = MtsLogin.GetValue("ConnectString");
            if (string.IsNullOrEmpty(connectString))
            {
                return false;
            }
            ConnectString = connectString;
            Program.k3signature = MtsLogin.GetValue("Signature");
            return true;
        }

        public static string GetProductNo()
        {
            return MtsLogin.GetValue("ProductNo");
        }

        public static string GetCustomerName()
        {
            return MtsLogin.GetValue("CustomerName");
        }
    }
}
