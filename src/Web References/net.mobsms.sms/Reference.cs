/*
 * SOAP proxy for the gateway's MainService. Each method sends a document-style call named after
 * the operation, with its arguments in order, and casts the first returned value to string.
 */
namespace Dorvitec.Sms.MAS.net.mobsms.sms
{
    using System.Web.Services;
    using System.Web.Services.Protocols;

    [WebServiceBinding(Namespace = "http://tempuri.org/")]
    public class MainService : SoapHttpClientProtocol
    {
        public MainService()
        {
            // The URL is read once, when the proxy is built. A later settings change only reaches
            // proxies created afterwards, which is how the tests redirect calls to a local
            // gateway.
            this.Url = Properties.Settings.Default.Dorvitec_Sms_MAS_net_mobsms_sms_MainService;
        }

        [SoapDocumentMethod]
        public string Changepass(string sName, string sPsd, string sNewPsd)
        {
            // Invoke returns an object array whose element 0 is the call's return value. A
            // non-string reply would fail the cast.
            return (string)Invoke("Changepass", new object[] { sName, sPsd, sNewPsd })[0];
        }

        [SoapDocumentMethod]
        public string ReadSms(string sName, string sPsd)
        {
            return (string)Invoke("ReadSms", new object[] { sName, sPsd })[0];
        }

        [SoapDocumentMethod]
        public string Masssend70(string sName, string sPsd, string sDst, string sMsg, string sTime, string sExno)
        {
            return (string)Invoke("Masssend70", new object[] { sName, sPsd, sDst, sMsg, sTime, sExno })[0];
        }

        [SoapDocumentMethod]
        public string Getfee(string sName, string sPsd)
        {
            return (string)Invoke("Getfee", new object[] { sName, sPsd })[0];
        }
    }
}
