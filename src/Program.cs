/*
 * Entry point: if CRefHelpercs.CheckMts passes, it reads the registration state and caches the
 * product number and customer name in static fields that other classes read. It then opens FormQGP
 * when the registration flag is positive and FormActive otherwise.
 */
namespace K3QGPTool
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    internal static class Program
    {
        public static string ConnectString;
        public static string k3signature;
        public static int RegFlag;
        public static string ProductNo;
        public static string CustomerName;

        [DllImport("kernel32.dll")]
        public static extern int GetCurrentProcessId();

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (CRefHelpercs.CheckMts())
            {
                RegSoftware software = new RegSoftware();
                RegFlag = software.JugeSoftWareIsLegal();
                ProductNo = CRefHelpercs.GetProductNo();
                CustomerName = CRefHelpercs.GetCustomerName();
                // RegFlag is the remaining-days count from JugeSoftWareIsLegal, so 0 (no record),
                // -1 and -2 all lead to the activation form.
                Application.Run(RegFlag > 0 ? (Form)new FormQGP() : new FormActive());
            }
        }
    }
}
