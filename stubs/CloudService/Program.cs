// Stand-in for the cloud licence and purchase service, which cannot be had here: an HTTP listener on
// 127.0.0.1 that answers the two SOAP calls of the tool's client. As a licence server it always
// refuses: CheckColudShield never answers "9999". GetBuyKingdeeToolsServiceUrl answers unpaid: the
// URL of a purchase page, built from the app id and product number sent, that it serves itself.
// Usage: CloudService [port]; by default port 18080.
namespace CloudService
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Xml.Linq;

    public static class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Cloud service stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            string text;
            if (context.Request.HttpMethod != "POST")
            {
                context.Response.ContentType = "text/html; charset=utf-8";
                text = "<html><body><h1>Purchase</h1><p>" + WebUtility.HtmlEncode(context.Request.Url.Query)
                    + "</p><p>Not paid: this stand-in sells nothing.</p></body></html>";
            }
            else
            {
                XElement call = XDocument.Load(context.Request.InputStream).Descendants(Soap + "Body").Elements().First();
                string name = call.Name.LocalName;
                string result;
                if (name == "CheckColudShield")
                {
                    result = "0";
                }
                else if (name == "GetBuyKingdeeToolsServiceUrl")
                {
                    result = "http://" + context.Request.Url.Authority + "/buy?appId=" + Uri.EscapeDataString(Value(call, "appId"))
                        + "&productNo=" + Uri.EscapeDataString(Value(call, "productNo"));
                }
                else
                {
                    throw new InvalidOperationException("No such call: " + name);
                }
                Console.WriteLine(name + ": " + result);
                context.Response.ContentType = "text/xml; charset=utf-8";
                text = new XDocument(new XElement(Soap + "Envelope", new XElement(Soap + "Body",
                    new XElement(call.Name.Namespace + (name + "Response"), new XElement(call.Name.Namespace + (name + "Result"), result))))).ToString();
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        private static string Value(XElement call, string name)
        {
            XElement element = call.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return element == null ? "" : element.Value;
        }
    }
}
