/*
 * Keeps a licensed period in two HKLM registry keys, each value scrambled with a reversible byte
 * transform. RegistSoft writes today's date as the last-run date, plus a record of today's, start
 * and end dates. JugeSoftWareIsLegal reads both back, rejects expiry or a clock moved back,
 * refreshes the last-run date and returns the days remaining. Both methods need write access to
 * HKLM.
 */
namespace K3QGPTool
{
    using Microsoft.Win32;
    using System;
    using System.Text;

    public class RegSoftware
    {
        /// <summary>
        /// Deletes any existing keys first so the new values fully replace the old ones. It always
        /// returns 1, and registry errors propagate as exceptions.
        /// </summary>
        public int RegistSoft(string strStartDate, string strEndDate)
        {
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            string strDate2 = date;
            string str2 = date + ";" + strStartDate + ";" + strEndDate;
            RegistryKey localMachine = Registry.LocalMachine;
            if (localMachine.OpenSubKey(@"SOFTWARE\MICROSOFT\WINDOWS\LoginTKds", true) != null)
            {
                localMachine.DeleteSubKey(@"SOFTWARE\MICROSOFT\WINDOWS\LoginTKds");
            }
            if (localMachine.OpenSubKey(@"SOFTWARE\MICROSOFT\WINDOWS\RegMarkKds", true) != null)
            {
                localMachine.DeleteSubKey(@"SOFTWARE\MICROSOFT\WINDOWS\RegMarkKds");
            }
            RegistryKey key2 = localMachine.CreateSubKey(@"SOFTWARE\MICROSOFT\WINDOWS\LoginTKds");
            RegistryKey key3 = localMachine.CreateSubKey(@"SOFTWARE\MICROSOFT\WINDOWS\RegMarkKds");
            string str3 = this.Encryption(strDate2);
            // If the combined string has odd length, Encryption returns an empty string, and the
            // later check then fails to parse it and returns -2.
            string str4 = this.Encryption(str2);
            key2.SetValue("LoginTKds", str3);
            key3.SetValue("RegMarkKds", str4);
            return 1;
        }

        /// <summary>
        /// Returns 0 when either key is missing and -1 after the end date. Returns -2 when the
        /// clock is at least a full day before the stored last-run date, or when anything fails to
        /// read or parse. Otherwise returns the whole days left plus one.
        /// </summary>
        public int JugeSoftWareIsLegal()
        {
            RegistryKey localMachine = Registry.LocalMachine;
            RegistryKey key2 = localMachine.OpenSubKey(@"SOFTWARE\MICROSOFT\WINDOWS\LoginTKds", true);
            RegistryKey key3 = localMachine.OpenSubKey(@"SOFTWARE\MICROSOFT\WINDOWS\RegMarkKds", true);
            if ((key2 == null) || (key3 == null))
            {
                return 0;
            }
            try
            {
                DateTime time = DateTime.Parse(this.DisEncryption(key2.GetValue("LoginTKds").ToString()));
                string enString = key3.GetValue("RegMarkKds").ToString();
                enString = this.DisEncryption(enString);
                string[] strArray = enString.Split(new char[] { ';' });
                DateTime time2 = DateTime.Parse(strArray[0]);
                DateTime time3 = DateTime.Parse(strArray[1]);
                DateTime time4 = DateTime.Parse(strArray[2]);
                DateTime now = DateTime.Now;
                TimeSpan span = (TimeSpan) (now - time3);
                TimeSpan span2 = (TimeSpan) (time4 - now);
                TimeSpan span3 = (TimeSpan) (now - time);
                // TimeSpan.Days truncates: with the end date 9.5 days ahead, days is 9 and the
                // method returns 10.
                int days = span2.Days;
                if (now > time4)
                {
                    return -1;
                }
                if (span3.Days < 0)
                {
                    return -2;
                }
                string date = DateTime.Now.ToString("yyyy-MM-dd");
                string str3 = this.Encryption(date);
                key2.SetValue("LoginTKds", str3);
                return (days + 1);
            }
            catch
            {
                return -2;
            }
        }

        /// <summary>
        /// Pairs bytes from both ends: the front byte becomes their difference plus 45 and the back
        /// byte their sum. For "01" (48, 49) this gives 44 and 97. Input of odd length yields an
        /// empty string.
        /// </summary>
        public string Encryption(string date)
        {
            if ((date.Length % 2) != 0)
            {
                return "";
            }
            byte[] bytes = Encoding.ASCII.GetBytes(date);
            byte[] buffer2 = new byte[date.Length];
            for (int i = 0; i < (bytes.Length / 2); i++)
            {
                buffer2[i] = (byte) ((bytes[i] - bytes[(bytes.Length - 1) - i]) + 0x2d);
                buffer2[(bytes.Length - 1) - i] = (byte) (bytes[i] + bytes[(bytes.Length - 1) - i]);
            }
            return Encoding.ASCII.GetString(buffer2);
        }

        /// <summary>
        /// Inverts Encryption: half of (front − 45 + back) restores the first byte, and the back
        /// byte minus that restores the second. For 44 and 97 this gives (44 − 45 + 97) / 2 = 48,
        /// then 97 − 48 = 49.
        /// </summary>
        public string DisEncryption(string enString)
        {
            if ((enString.Length % 2) != 0)
            {
                return "";
            }
            byte[] bytes = Encoding.ASCII.GetBytes(enString);
            byte[] buffer2 = new byte[enString.Length];
            for (int i = 0; i < (bytes.Length / 2); i++)
            {
                buffer2[i] = (byte) (((bytes[i] - 0x2d) + bytes[(bytes.Length - 1) - i]) / 2);
                buffer2[(bytes.Length - 1) - i] = (byte) (bytes[(bytes.Length - 1) - i] - buffer2[i]);
            }
            return Encoding.ASCII.GetString(buffer2);
        }
    }
}
