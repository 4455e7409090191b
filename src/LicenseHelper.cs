/*
 * Derives uppercase MD5-based license strings from text, and asks the cloud service whether the
 * current product has cloud shield rights. The check reads Program.ProductNo and
 * Program.CustomerName, so Main must set them before it runs.
 */
namespace K3QGPTool
{
    using K3QGPTool.com.kingdee.k3service;
    using System;

    public class LicenseHelper
    {
        public static string m_sProductNo = "";
        private static string m_sCustomerName = "";
        public static bool IsDemo = false;

        /// <summary>
        /// Salts the input, uppercases it, hashes it and uppercases the result, so inputs that
        /// differ only in letter case give the same license string.
        /// </summary>
        public static string GetNormalLicense(string strText)
        {
            string str = strText + "YOUR_LICENSE_KEY_SALT";
            str = str.ToUpper();
            str = Encrypt.MD5Encrypt(str);
            str = str.ToUpper();
            return str;
        }

        /// <summary>
        /// Interleaves the two halves one character at a time: "abcd" splits into "ab" and "cd" and
        /// becomes "acbd".
        /// </summary>
        private static string DisturbOrder(string str)
        {
            string str2;
            string str3;
            int num = str.Length / 2;
            str2 = str.Substring(0, num);
            str3 = str.Substring(num, str.Length - num);
            str = "";
            for (int i = 1; i <= num; i++)
            {
                str = str + str2.Substring(i - 1, 1) + str3.Substring(i - 1, 1);
            }
            return str;
        }

        /// <summary>
        /// Returns true only when the service answers exactly "9999". Any other answer, or any
        /// exception (which is written to the console), gives false.
        /// </summary>
        public static bool CheckCloudShieldRight()
        {
            bool flag = false;
            try
            {
                string str = GetNormalLicense2(Program.ProductNo + "YOUR_LICENSE_SALT").ToLower();
                using (KingdeeCloudService service = new KingdeeCloudService())
                {
                    string str2 = service.CheckColudShield(Program.ProductNo, Program.CustomerName, "YOUR_QGP_APP_ID", str);
                    if (str2.Equals("9999"))
                    {
                        flag = true;
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                flag = false;
            }
            return flag;
        }

        public static string GetNormalLicense2(string strText)
        {
            string str = strText;
            str = str.ToUpper();
            str = Encrypt.MD5Encrypt(str);
            str = str.ToUpper();
            return str;
        }
    }
}
