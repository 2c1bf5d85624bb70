// Stand-in for the GeoEnviron web service (the maker's SOAP data service), which can't be had
// here: an .asmx service with the client's methods and SOAP namespace that hands each call on
// to WsGESubstitute.Service_Substitute. Served at /GeoEnviron/Service_GeoEnviron.asmx.
using System.Data;
using System.IO;
using System.Web.Services;

namespace GeoEnvironStandIn
{
    [WebService(Namespace = "GeoEnviron_WebService")]
    [WebServiceBinding(Name = "Service_GeoEnvironSoap", Namespace = "GeoEnviron_WebService")]
    public class Service_GeoEnviron : WebService
    {
        private WsGESubstitute.Service_Substitute substitute = new WsGESubstitute.Service_Substitute();

        [WebMethod]
        public string ConnectedToDB() { return substitute.ConnectedToDB(); }

        [WebMethod]
        public string GetWsVersion() { return substitute.GetWsVersion(); }

        [WebMethod]
        public DataSet Get(string sql, string hash) { return substitute.Get(sql, hash); }

        [WebMethod]
        public DataSet GetMultiple(string[] sql, string hash) { return substitute.GetMultiple(sql, hash); }

        [WebMethod]
        public int Set(string sql, string hash) { return substitute.Set(sql, hash); }

        [WebMethod]
        public int SetMultiple(string[] sql, string hash) { return substitute.SetMultiple(sql, hash); }

        [WebMethod]
        public string GetSeq_no(string tableName, string hash) { return substitute.GetSeq_no(tableName, hash); }

        [WebMethod]
        public string[] GetMultipleSeq_no(string[] tablesName, string hash) { return substitute.GetMultipleSeq_no(tablesName, hash); }

        // Mail lands in the site's Config folder, as it does through the in-process substitute.
        [WebMethod]
        public bool SendMail(string from, string to, string subject, byte[] body, string hash)
        {
            string siteConfig = Path.GetFullPath(Path.Combine(Server.MapPath("~"), "../../web/Config"));
            return substitute.SendMail(from, to, subject, body, hash, siteConfig);
        }
    }
}
