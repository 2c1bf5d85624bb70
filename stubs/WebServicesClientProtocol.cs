// Stand-in for Microsoft Web Services Enhancements 3.0 (Microsoft.Web.Services3), which
// can't be had here: a SoapHttpClientProtocol that keeps the policy name it is given and
// signs nothing.
namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        private string policyName;

        public void SetPolicy(string policyName)
        {
            this.policyName = policyName;
        }
    }
}
