namespace RalviLin.Mobile.Hydra {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="HydraSoap", Namespace="http://ralvilin.com/FenradexHydra")]
    public class Hydra : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public Hydra() {
            this.Url = "https://fenradexdev.ralvilin.com/Hydra.asmx";
        }

        public Hydra(string url) {
            this.Url = url;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ralvilin.com/FenradexHydra/Load", RequestNamespace="http://ralvilin.com/FenradexHydra", ResponseNamespace="http://ralvilin.com/FenradexHydra", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Load(string database, string table) {
            object[] results = this.Invoke("Load", new object[] {
                        database,
                        table});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginLoad(string database, string table, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Load", new object[] {
                        database,
                        table}, callback, asyncState);
        }
        
        public string EndLoad(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ralvilin.com/FenradexHydra/LoadQuery", RequestNamespace="http://ralvilin.com/FenradexHydra", ResponseNamespace="http://ralvilin.com/FenradexHydra", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string LoadQuery(string database, string query) {
            object[] results = this.Invoke("LoadQuery", new object[] {
                        database,
                        query});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginLoadQuery(string database, string query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadQuery", new object[] {
                        database,
                        query}, callback, asyncState);
        }
        
        public string EndLoadQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ralvilin.com/FenradexHydra/RunQuery", RequestNamespace="http://ralvilin.com/FenradexHydra", ResponseNamespace="http://ralvilin.com/FenradexHydra", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RunQuery(string database, string query) {
            object[] results = this.Invoke("RunQuery", new object[] {
                        database,
                        query});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginRunQuery(string database, string query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RunQuery", new object[] {
                        database,
                        query}, callback, asyncState);
        }
        
        public string EndRunQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ralvilin.com/FenradexHydra/RequestAccount", RequestNamespace="http://ralvilin.com/FenradexHydra", ResponseNamespace="http://ralvilin.com/FenradexHydra", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RequestAccount(string database, string name, string mail, string language) {
            object[] results = this.Invoke("RequestAccount", new object[] {
                        database,
                        name,
                        mail,
                        language});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginRequestAccount(string database, string name, string mail, string language, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RequestAccount", new object[] {
                        database,
                        name,
                        mail,
                        language}, callback, asyncState);
        }
        
        public string EndRequestAccount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ralvilin.com/FenradexHydra/Login", RequestNamespace="http://ralvilin.com/FenradexHydra", ResponseNamespace="http://ralvilin.com/FenradexHydra", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Login(string database, string user, string pwd) {
            object[] results = this.Invoke("Login", new object[] {
                        database,
                        user,
                        pwd});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginLogin(string database, string user, string pwd, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Login", new object[] {
                        database,
                        user,
                        pwd}, callback, asyncState);
        }
        
        public string EndLogin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ralvilin.com/FenradexHydra/ResetPassword", RequestNamespace="http://ralvilin.com/FenradexHydra", ResponseNamespace="http://ralvilin.com/FenradexHydra", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ResetPassword(string database, string user, string language) {
            object[] results = this.Invoke("ResetPassword", new object[] {
                        database,
                        user,
                        language});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginResetPassword(string database, string user, string language, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ResetPassword", new object[] {
                        database,
                        user,
                        language}, callback, asyncState);
        }
        
        public string EndResetPassword(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ralvilin.com/FenradexHydra/Ping", RequestNamespace="http://ralvilin.com/FenradexHydra", ResponseNamespace="http://ralvilin.com/FenradexHydra", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Ping() {
            object[] results = this.Invoke("Ping", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginPing(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Ping", new object[0], callback, asyncState);
        }
        
        public string EndPing(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
