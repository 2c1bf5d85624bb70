namespace NewsReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Service_GENewsSoap", Namespace="PrireVex_WebService")]
    public class Service_GENewsWse : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        private System.Threading.SendOrPostCallback GetListNewsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetListFaqsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetListTipsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNewsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFaqOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTipOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNewUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsRunningOperationCompleted;
        
        private System.Threading.SendOrPostCallback LogActiveApplicationVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback LogInactiveApplicationVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback LogDatabaseVersionOperationCompleted;

        private GetListNewsCompletedEventHandler GetListNewsCompletedEvent;
        
        private GetListFaqsCompletedEventHandler GetListFaqsCompletedEvent;
        
        private GetListTipsCompletedEventHandler GetListTipsCompletedEvent;

        private GetNewsCompletedEventHandler GetNewsCompletedEvent;
        
        private GetFaqCompletedEventHandler GetFaqCompletedEvent;
        
        private GetTipCompletedEventHandler GetTipCompletedEvent;
        
        private GetNewUserCompletedEventHandler GetNewUserCompletedEvent;
        
        private IsRunningCompletedEventHandler IsRunningCompletedEvent;

        private LogActiveApplicationVersionCompletedEventHandler LogActiveApplicationVersionCompletedEvent;
        
        private LogInactiveApplicationVersionCompletedEventHandler LogInactiveApplicationVersionCompletedEvent;

        private LogDatabaseVersionCompletedEventHandler LogDatabaseVersionCompletedEvent;

        public Service_GENewsWse() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["NewsReference.Service_GENews"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://www.news-service.example/Service_GENews.asmx";
            }
        }
        
        public event GetListNewsCompletedEventHandler GetListNewsCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.GetListNewsCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.GetListNewsCompletedEvent -= value;
            }
        }
        
        public event GetListFaqsCompletedEventHandler GetListFaqsCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.GetListFaqsCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.GetListFaqsCompletedEvent -= value;
            }
        }
        
        public event GetListTipsCompletedEventHandler GetListTipsCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.GetListTipsCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.GetListTipsCompletedEvent -= value;
            }
        }
        
        public event GetNewsCompletedEventHandler GetNewsCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.GetNewsCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.GetNewsCompletedEvent -= value;
            }
        }
        
        public event GetFaqCompletedEventHandler GetFaqCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.GetFaqCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.GetFaqCompletedEvent -= value;
            }
        }
        
        public event GetTipCompletedEventHandler GetTipCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.GetTipCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.GetTipCompletedEvent -= value;
            }
        }
        
        public event GetNewUserCompletedEventHandler GetNewUserCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.GetNewUserCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.GetNewUserCompletedEvent -= value;
            }
        }
        
        public event IsRunningCompletedEventHandler IsRunningCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.IsRunningCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.IsRunningCompletedEvent -= value;
            }
        }
        
        public event LogActiveApplicationVersionCompletedEventHandler LogActiveApplicationVersionCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.LogActiveApplicationVersionCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.LogActiveApplicationVersionCompletedEvent -= value;
            }
        }
        
        public event LogInactiveApplicationVersionCompletedEventHandler LogInactiveApplicationVersionCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.LogInactiveApplicationVersionCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.LogInactiveApplicationVersionCompletedEvent -= value;
            }
        }
        
        public event LogDatabaseVersionCompletedEventHandler LogDatabaseVersionCompleted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.LogDatabaseVersionCompletedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.LogDatabaseVersionCompletedEvent -= value;
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/GetListNews", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public NewsRecord[] GetListNews(int maxCount, int geuser_seq_no) {
            object[] results = this.Invoke("GetListNews", new object[] {
                        maxCount,
                        geuser_seq_no});
            return ((NewsRecord[])(results[0]));
        }

        public void GetListNewsAsync(int maxCount, int geuser_seq_no) {
            this.GetListNewsAsync(maxCount, geuser_seq_no, null);
        }
        
        public void GetListNewsAsync(int maxCount, int geuser_seq_no, object userState) {
            if ((this.GetListNewsOperationCompleted == null)) {
                this.GetListNewsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetListNewsOperationCompleted);
            }
            this.InvokeAsync("GetListNews", new object[] {
                        maxCount,
                        geuser_seq_no}, this.GetListNewsOperationCompleted, userState);
        }
        
        private void OnGetListNewsOperationCompleted(object arg) {
            if ((this.GetListNewsCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetListNewsCompletedEvent(this, new GetListNewsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/GetListFaqs", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FaqRecord[] GetListFaqs(int maxCount, string seekText, int[] moduleCode) {
            object[] results = this.Invoke("GetListFaqs", new object[] {
                        maxCount,
                        seekText,
                        moduleCode});
            return ((FaqRecord[])(results[0]));
        }
        
        public void GetListFaqsAsync(int maxCount, string seekText, int[] moduleCode) {
            this.GetListFaqsAsync(maxCount, seekText, moduleCode, null);
        }
        
        public void GetListFaqsAsync(int maxCount, string seekText, int[] moduleCode, object userState) {
            if ((this.GetListFaqsOperationCompleted == null)) {
                this.GetListFaqsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetListFaqsOperationCompleted);
            }
            this.InvokeAsync("GetListFaqs", new object[] {
                        maxCount,
                        seekText,
                        moduleCode}, this.GetListFaqsOperationCompleted, userState);
        }
        
        private void OnGetListFaqsOperationCompleted(object arg) {
            if ((this.GetListFaqsCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetListFaqsCompletedEvent(this, new GetListFaqsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/GetListTips", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TipRecord[] GetListTips(int maxCount, string seekText, int[] moduleCode) {
            object[] results = this.Invoke("GetListTips", new object[] {
                        maxCount,
                        seekText,
                        moduleCode});
            return ((TipRecord[])(results[0]));
        }
        
        public void GetListTipsAsync(int maxCount, string seekText, int[] moduleCode) {
            this.GetListTipsAsync(maxCount, seekText, moduleCode, null);
        }
        
        public void GetListTipsAsync(int maxCount, string seekText, int[] moduleCode, object userState) {
            if ((this.GetListTipsOperationCompleted == null)) {
                this.GetListTipsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetListTipsOperationCompleted);
            }
            this.InvokeAsync("GetListTips", new object[] {
                        maxCount,
                        seekText,
                        moduleCode}, this.GetListTipsOperationCompleted, userState);
        }
        
        private void OnGetListTipsOperationCompleted(object arg) {
            if ((this.GetListTipsCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetListTipsCompletedEvent(this, new GetListTipsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/GetNews", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public NewsRecord GetNews(int news_seq_no, int geuser_seq_no) {
            object[] results = this.Invoke("GetNews", new object[] {
                        news_seq_no,
                        geuser_seq_no});
            return ((NewsRecord)(results[0]));
        }

        public void GetNewsAsync(int news_seq_no, int geuser_seq_no) {
            this.GetNewsAsync(news_seq_no, geuser_seq_no, null);
        }
        
        public void GetNewsAsync(int news_seq_no, int geuser_seq_no, object userState) {
            if ((this.GetNewsOperationCompleted == null)) {
                this.GetNewsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewsOperationCompleted);
            }
            this.InvokeAsync("GetNews", new object[] {
                        news_seq_no,
                        geuser_seq_no}, this.GetNewsOperationCompleted, userState);
        }
        
        private void OnGetNewsOperationCompleted(object arg) {
            if ((this.GetNewsCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNewsCompletedEvent(this, new GetNewsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/GetFaq", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FaqRecord GetFaq(int faq_seq_no, int geuser_seq_no) {
            object[] results = this.Invoke("GetFaq", new object[] {
                        faq_seq_no,
                        geuser_seq_no});
            return ((FaqRecord)(results[0]));
        }

        public void GetFaqAsync(int faq_seq_no, int geuser_seq_no) {
            this.GetFaqAsync(faq_seq_no, geuser_seq_no, null);
        }
        
        public void GetFaqAsync(int faq_seq_no, int geuser_seq_no, object userState) {
            if ((this.GetFaqOperationCompleted == null)) {
                this.GetFaqOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFaqOperationCompleted);
            }
            this.InvokeAsync("GetFaq", new object[] {
                        faq_seq_no,
                        geuser_seq_no}, this.GetFaqOperationCompleted, userState);
        }
        
        private void OnGetFaqOperationCompleted(object arg) {
            if ((this.GetFaqCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFaqCompletedEvent(this, new GetFaqCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/GetTip", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TipRecord GetTip(int tip_seq_no, int geuser_seq_no) {
            object[] results = this.Invoke("GetTip", new object[] {
                        tip_seq_no,
                        geuser_seq_no});
            return ((TipRecord)(results[0]));
        }

        public void GetTipAsync(int tip_seq_no, int geuser_seq_no) {
            this.GetTipAsync(tip_seq_no, geuser_seq_no, null);
        }
        
        public void GetTipAsync(int tip_seq_no, int geuser_seq_no, object userState) {
            if ((this.GetTipOperationCompleted == null)) {
                this.GetTipOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTipOperationCompleted);
            }
            this.InvokeAsync("GetTip", new object[] {
                        tip_seq_no,
                        geuser_seq_no}, this.GetTipOperationCompleted, userState);
        }
        
        private void OnGetTipOperationCompleted(object arg) {
            if ((this.GetTipCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTipCompletedEvent(this, new GetTipCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/GetNewUser", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetNewUser() {
            object[] results = this.Invoke("GetNewUser", new object[0]);
            return ((int)(results[0]));
        }
        
        public void GetNewUserAsync() {
            this.GetNewUserAsync(null);
        }
        
        public void GetNewUserAsync(object userState) {
            if ((this.GetNewUserOperationCompleted == null)) {
                this.GetNewUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewUserOperationCompleted);
            }
            this.InvokeAsync("GetNewUser", new object[0], this.GetNewUserOperationCompleted, userState);
        }
        
        private void OnGetNewUserOperationCompleted(object arg) {
            if ((this.GetNewUserCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNewUserCompletedEvent(this, new GetNewUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/IsRunning", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int IsRunning() {
            object[] results = this.Invoke("IsRunning", new object[0]);
            return ((int)(results[0]));
        }

        public void IsRunningAsync() {
            this.IsRunningAsync(null);
        }
        
        public void IsRunningAsync(object userState) {
            if ((this.IsRunningOperationCompleted == null)) {
                this.IsRunningOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsRunningOperationCompleted);
            }
            this.InvokeAsync("IsRunning", new object[0], this.IsRunningOperationCompleted, userState);
        }
        
        private void OnIsRunningOperationCompleted(object arg) {
            if ((this.IsRunningCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsRunningCompletedEvent(this, new IsRunningCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/LogActiveApplicationVersion", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogActiveApplicationVersion(int serverNumber, string applicationId, string versionNumber) {
            this.Invoke("LogActiveApplicationVersion", new object[] {
                        serverNumber,
                        applicationId,
                        versionNumber});
        }

        public void LogActiveApplicationVersionAsync(int serverNumber, string applicationId, string versionNumber) {
            this.LogActiveApplicationVersionAsync(serverNumber, applicationId, versionNumber, null);
        }
        
        public void LogActiveApplicationVersionAsync(int serverNumber, string applicationId, string versionNumber, object userState) {
            if ((this.LogActiveApplicationVersionOperationCompleted == null)) {
                this.LogActiveApplicationVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogActiveApplicationVersionOperationCompleted);
            }
            this.InvokeAsync("LogActiveApplicationVersion", new object[] {
                        serverNumber,
                        applicationId,
                        versionNumber}, this.LogActiveApplicationVersionOperationCompleted, userState);
        }
        
        private void OnLogActiveApplicationVersionOperationCompleted(object arg) {
            if ((this.LogActiveApplicationVersionCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogActiveApplicationVersionCompletedEvent(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/LogInactiveApplicationVersion", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogInactiveApplicationVersion(int serverNumber, string applicationId, string versionNumber) {
            this.Invoke("LogInactiveApplicationVersion", new object[] {
                        serverNumber,
                        applicationId,
                        versionNumber});
        }

        public void LogInactiveApplicationVersionAsync(int serverNumber, string applicationId, string versionNumber) {
            this.LogInactiveApplicationVersionAsync(serverNumber, applicationId, versionNumber, null);
        }
        
        public void LogInactiveApplicationVersionAsync(int serverNumber, string applicationId, string versionNumber, object userState) {
            if ((this.LogInactiveApplicationVersionOperationCompleted == null)) {
                this.LogInactiveApplicationVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogInactiveApplicationVersionOperationCompleted);
            }
            this.InvokeAsync("LogInactiveApplicationVersion", new object[] {
                        serverNumber,
                        applicationId,
                        versionNumber}, this.LogInactiveApplicationVersionOperationCompleted, userState);
        }
        
        private void OnLogInactiveApplicationVersionOperationCompleted(object arg) {
            if ((this.LogInactiveApplicationVersionCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogInactiveApplicationVersionCompletedEvent(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PrireVex_WebService/LogDatabaseVersion", RequestNamespace="PrireVex_WebService", ResponseNamespace="PrireVex_WebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogDatabaseVersion(int serverNumber, string versionNumber) {
            this.Invoke("LogDatabaseVersion", new object[] {
                        serverNumber,
                        versionNumber});
        }
        
        public void LogDatabaseVersionAsync(int serverNumber, string versionNumber) {
            this.LogDatabaseVersionAsync(serverNumber, versionNumber, null);
        }
        
        public void LogDatabaseVersionAsync(int serverNumber, string versionNumber, object userState) {
            if ((this.LogDatabaseVersionOperationCompleted == null)) {
                this.LogDatabaseVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogDatabaseVersionOperationCompleted);
            }
            this.InvokeAsync("LogDatabaseVersion", new object[] {
                        serverNumber,
                        versionNumber}, this.LogDatabaseVersionOperationCompleted, userState);
        }
        
        private void OnLogDatabaseVersionOperationCompleted(object arg) {
            if ((this.LogDatabaseVersionCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogDatabaseVersionCompletedEvent(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
