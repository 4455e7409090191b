/*
 * Sends a POST request that carries its parameters in the query string, and returns the response
 * body read as UTF-8 text. Before each request it sets a certificate check that accepts a server
 * certificate only when TLS reports no policy errors. That check is set process-wide, so it also
 * applies to later HTTPS requests made anywhere in the process.
 */
namespace K3QGPTool
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;

    public class HttpService
    {
        public static string HttpServiceByParameters(string url, string paramString)
        {
            string str = null;
            // The parameter string is appended after '?' unchanged, so the caller must URL-encode
            // it, and no request body is written.
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url + "?" + paramString);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(HttpService.CheckValidationResult);
            HttpWebResponse response = (HttpWebResponse) request.GetResponse();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    str = reader.ReadToEnd();
                    reader.Close();
                }
            }
            else
            {
                response.Close();
                // GetResponse already throws WebException for error status codes, so this branch
                // only sees other statuses such as 204 or a 3xx that was not followed.
                throw new Exception(string.Format("Response return. status=({0}){1}", response.StatusCode, response.StatusDescription));
            }
            return str;
        }

        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }
    }
}
