/*
 * Calls two operations of a SOAP web service through SoapHttpClientProtocol: each method sends its
 * arguments as one wrapped, literal request and returns the single string in the answer. The
 * endpoint comes from the application settings once, in the constructor; setting Url afterwards
 * redirects later calls.
 */
namespace K3QGPTool.com.kingdee.k3service
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;

    /// <summary>
    /// SOAP client of the cloud service, at the URL that the application settings give.
    /// </summary>
    [WebServiceBinding(Name = "KingdeeCloudServiceSoap", Namespace = "http://tempuri.org/")]
    public class KingdeeCloudService : SoapHttpClientProtocol
    {
        public KingdeeCloudService()
        {
            this.Url = K3QGPTool.Properties.Settings.Default.K3QGPTool_com_kingdee_k3service_KingdeeCloudService;
        }

        [SoapDocumentMethod("http://tempuri.org/CheckColudShield", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string CheckColudShield(string productNo, string customerName, string appId, string sign)
        {
            // Invoke matches the array to the method's parameters by position, so its order must
            // follow the signature; element 0 of the answer is the result.
            return (string)this.Invoke("CheckColudShield", new object[] { productNo, customerName, appId, sign })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetBuyKingdeeToolsServiceUrl", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetBuyKingdeeToolsServiceUrl(string appId, string productNo, string customerName, string sign)
        {
            return (string)this.Invoke("GetBuyKingdeeToolsServiceUrl", new object[] { appId, productNo, customerName, sign })[0];
        }
    }
}
