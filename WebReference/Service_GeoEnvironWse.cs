namespace WebReference {
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Service_GeoEnvironSoap", Namespace="GeoEnviron_WebService")]
    public class Service_GeoEnvironWse : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        public Service_GeoEnvironWse() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["WebReference.Service_GeoEnviron"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/GeoEnviron/Service_GeoEnviron.asmx";
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GeoEnviron_WebService/ConnectedToDB", RequestNamespace="GeoEnviron_WebService", ResponseNamespace="GeoEnviron_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ConnectedToDB() {
            object[] results = this.Invoke("ConnectedToDB", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GeoEnviron_WebService/GetWsVersion", RequestNamespace="GeoEnviron_WebService", ResponseNamespace="GeoEnviron_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetWsVersion() {
            object[] results = this.Invoke("GetWsVersion", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GeoEnviron_WebService/Get", RequestNamespace="GeoEnviron_WebService", ResponseNamespace="GeoEnviron_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet Get(string sql, string hash) {
            object[] results = this.Invoke("Get", new object[] {
                        sql,
                        hash});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GeoEnviron_WebService/GetMultiple", RequestNamespace="GeoEnviron_WebService", ResponseNamespace="GeoEnviron_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetMultiple(string[] sql, string hash) {
            object[] results = this.Invoke("GetMultiple", new object[] {
                        sql,
                        hash});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GeoEnviron_WebService/Set", RequestNamespace="GeoEnviron_WebService", ResponseNamespace="GeoEnviron_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Set(string sql, string hash) {
            object[] results = this.Invoke("Set", new object[] {
                        sql,
                        hash});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GeoEnviron_WebService/SetMultiple", RequestNamespace="GeoEnviron_WebService", ResponseNamespace="GeoEnviron_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetMultiple(string[] sql, string hash) {
            object[] results = this.Invoke("SetMultiple", new object[] {
                        sql,
                        hash});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GeoEnviron_WebService/GetSeq_no", RequestNamespace="GeoEnviron_WebService", ResponseNamespace="GeoEnviron_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSeq_no(string tableName, string hash) {
            object[] results = this.Invoke("GetSeq_no", new object[] {
                        tableName,
                        hash});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GeoEnviron_WebService/GetMultipleSeq_no", RequestNamespace="GeoEnviron_WebService", ResponseNamespace="GeoEnviron_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetMultipleSeq_no(string[] tablesName, string hash) {
            object[] results = this.Invoke("GetMultipleSeq_no", new object[] {
                        tablesName,
                        hash});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GeoEnviron_WebService/SendMail", RequestNamespace="GeoEnviron_WebService", ResponseNamespace="GeoEnviron_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SendMail(string @from, string to, string subject, byte[] body, string hash) {
            object[] results = this.Invoke("SendMail", new object[] {
                        @from,
                        to,
                        subject,
                        body,
                        hash});
            return ((bool)(results[0]));
        }
    }
}
