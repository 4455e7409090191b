/*
 * Tests licensing. CheckMts takes the host login from HOST_LOGIN_* environment variables, and the
 * activation form refuses bad input. RegSoftware checks a registration kept in the registry and
 * answers with return codes. The tests also cover the Encrypt helpers and the cloud service's
 * refusal and purchase link. Dispose removes the registry keys after each test, so each test
 * starts unregistered.
 */
using System;
using System.Windows.Forms;
using K3QGPTool.com.kingdee.k3service;
using Microsoft.Win32;
using Xunit;

namespace K3QGPTool.Tests
{
    public class LicenceTests : IDisposable
    {
        /// <summary>
        /// The value of the same name under this key holds the encrypted stored date that
        /// JugeSoftWareIsLegal reads and rewrites.
        /// </summary>
        private const string LoginKey = @"SOFTWARE\MICROSOFT\WINDOWS\LoginTKds";
        private const string MarkKey = @"SOFTWARE\MICROSOFT\WINDOWS\RegMarkKds";

        /// <summary>
        /// Deletes every registry key that the tests may have written.
        /// </summary>
        public void Dispose()
        {
            // xUnit disposes each test's own instance afterwards, and false makes a missing key no
            // error.
            Registry.LocalMachine.DeleteSubKey(LoginKey, false);
            Registry.LocalMachine.DeleteSubKey(MarkKey, false);
        }

        [Fact]
        public void CheckMtsTakesTheHostLoginAndFailsWithoutOne()
        {
            Assert.True(CRefHelpercs.CheckMts());
            // CheckMts sets the connection string, the signature in Program.k3signature, the
            // product number and the customer name, each from its variable.
            Assert.Equal(Environment.GetEnvironmentVariable("HOST_LOGIN_CONNECTSTRING"), CRefHelpercs.ConnectString);
            Assert.Equal(Environment.GetEnvironmentVariable("HOST_LOGIN_SIGNATURE"), Program.k3signature);
            Assert.Equal(Environment.GetEnvironmentVariable("HOST_LOGIN_PRODUCTNO"), CRefHelpercs.GetProductNo());
            Assert.Equal(Environment.GetEnvironmentVariable("HOST_LOGIN_CUSTOMERNAME"), CRefHelpercs.GetCustomerName());

            string connectString = CRefHelpercs.ConnectString;
            // Without this variable CheckMts fails, and the finally block restores the value for
            // later tests.
            Environment.SetEnvironmentVariable("HOST_LOGIN_CONNECTSTRING", null);
            try
            {
                Assert.False(CRefHelpercs.CheckMts());
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOST_LOGIN_CONNECTSTRING", connectString);
            }
        }

        [Fact]
        public void ActivationRefusesMissingAndWrongCodes()
        {
            Assert.True(CRefHelpercs.CheckMts());
            using (FormActive form = new FormActive())
            {
                form.Show();
                TextBox signature = Ui.Get<TextBox>(form, "tbSoftCode");
                TextBox code = Ui.Get<TextBox>(form, "tbActiveCode");
                Assert.Equal(Program.k3signature, signature.Text);

                // An empty signature is refused before the code is looked at, then an empty code,
                // then a code that doesn't match.
                code.Text = "0123456789ABCDEF";
                signature.Text = "";
                Assert.StartsWith("获取软件特征码失败", Assert.Single(Ui.Click(form, "buttonExActive")));
                signature.Text = Program.k3signature;
                code.Text = "";
                Assert.Equal(new[] { "请输入激活码！" }, Ui.Click(form, "buttonExActive"));
                code.Text = "0123456789ABCDEF";
                Assert.StartsWith("激活失败", Assert.Single(Ui.Click(form, "buttonExActive")));
                // A refused code registers nothing, so the check still answers 0.
                Assert.Equal(0, new RegSoftware().JugeSoftWareIsLegal());

                Ui.Click(form, "buttonExClose");
                Assert.False(form.Visible);
            }

            // What a matching code leads to: the registration, then the days left.
            RegSoftware software = new RegSoftware();
            software.RegistSoft("2017-11-01", "2099-11-01");
            // The days left include the end day: (end - now).Days plus 1.
            Assert.Equal((new DateTime(2099, 11, 1) - DateTime.Now).Days + 1, software.JugeSoftWareIsLegal());
        }

        [Fact]
        public void RegistrationCheckAnswers()
        {
            RegSoftware software = new RegSoftware();
            // The check answers 0 when unregistered, -1 after the end date, a day count when
            // valid, and -2 when the stored date lies after today.
            Assert.Equal(0, software.JugeSoftWareIsLegal());

            software.RegistSoft("2017-11-01", "2018-11-01");
            Assert.Equal(-1, software.JugeSoftWareIsLegal());

            software.RegistSoft("2017-11-01", "2099-11-01");
            RegistryKey login = Registry.LocalMachine.OpenSubKey(LoginKey, true);
            // A stored date three days back passes and is rewritten to today.
            login.SetValue("LoginTKds", software.Encryption(DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd")));
            Assert.True(software.JugeSoftWareIsLegal() > 0);
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), software.DisEncryption(login.GetValue("LoginTKds").ToString()));

            login.SetValue("LoginTKds", software.Encryption(DateTime.Now.AddDays(3).ToString("yyyy-MM-dd")));
            Assert.Equal(-2, software.JugeSoftWareIsLegal());
        }

        [Fact]
        public void EncryptAnswers()
        {
            // This is the MD5 of "abc". Decrypt returns an empty string for text it can't decrypt.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Encrypt.MD5Encrypt("abc").ToLower());
            Assert.Equal("", Encrypt.Decrypt("not a code"));
            Assert.Equal("", Encrypt.Decrypt("0123456789ABCDEF"));
        }

        [Fact]
        public void CloudServiceRefusesTheLicenceAndOffersPurchase()
        {
            // The setting that the built program's config file points at the stand-in.
            Properties.Settings.Default["K3QGPTool_com_kingdee_k3service_KingdeeCloudService"] =
                "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("CLOUD_PORT") ?? "18080") + "/K3Service/WebService/KingdeeCloudService.asmx";
            // The port comes from CLOUD_PORT, or 18080 when it is unset.
            Assert.True(CRefHelpercs.CheckMts());
            Program.ProductNo = CRefHelpercs.GetProductNo();
            Program.CustomerName = CRefHelpercs.GetCustomerName();
            Assert.False(LicenseHelper.CheckCloudShieldRight());

            using (KingdeeCloudService service = new KingdeeCloudService())
            {
                string url = service.GetBuyKingdeeToolsServiceUrl(GptConst.TOOLS_CLOUDSHIELD, Program.ProductNo, Program.CustomerName, "sign");
                // The purchase link has the service's scheme and host, the path /buy, and the
                // escaped product number in its query.
                Assert.StartsWith(new Uri(service.Url).GetLeftPart(UriPartial.Authority) + "/buy?", url);
                Assert.Contains("productNo=" + Uri.EscapeDataString(Program.ProductNo), url);
            }
        }
    }
}
