/*
 * Calls a remote SOAP web service for module activation and related operations, and defines the
 * request, customer and result records it exchanges. The proxy class derives from
 * SoapHttpClientProtocol: each of its six operations has a blocking method that calls Invoke, plus
 * a Begin/End pair that runs the same call asynchronously. The SoapDocumentMethod attribute on
 * each blocking method sets the SOAP action, the namespaces and the wrapped literal encoding, and
 * Invoke, BeginInvoke and EndInvoke find that description by the operation name string. The three
 * data classes are turned into XML by XmlSerializer under the same service namespace.
 */
namespace LPWebFrontend.net.jaldalor {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these proxy methods, and the binding
    /// attribute names the service binding that all operations below belong to.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LicenceProtector-ASP.Net-WebServiceSoap", Namespace="http://www.vendor.example/")]
    public class LicenceProtectorASPNetWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The endpoint URL comes from the appSettings key below when it is present; only a missing
        /// key (null) selects the built-in default, so an empty value is kept as an empty Url.
        /// </summary>
        public LicenceProtectorASPNetWebService() {
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["LPWebFrontend.net.jaldalor.LicenceProtector-ASP.Net-WebService"];
            if ((urlSetting != null)) {
                this.Url = urlSetting + "";
            }
            else {
                this.Url = "http://licensing.example/rlw/lpweb/lpws.asmx";
            }
        }
        
        /// <summary>
        /// Blocking call that sends the request object as the single wrapped parameter and casts
        /// the first element of the returned array to LPResult; SOAP faults and transport errors
        /// surface as exceptions from Invoke.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/ActivateModule", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LPResult ActivateModule(LPRequest request) {
            object[] results = this.Invoke("ActivateModule", new object[] {
                        request});
            return ((LPResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the same operation without blocking; callback and asyncState pass through
        /// unchanged, and the returned IAsyncResult must be handed to EndActivateModule to get the
        /// result.
        /// </summary>
        public System.IAsyncResult BeginActivateModule(LPRequest request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ActivateModule", new object[] {
                        request}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the call begun by BeginActivateModule finishes, then casts the first result
        /// the same way the blocking method does.
        /// </summary>
        public LPResult EndActivateModule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((LPResult)(results[0]));
        }
        
        /// <summary>
        /// The three arguments are sent in this order as child elements of the wrapped Acknowledge
        /// element, and the int reply is unboxed from results[0].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/Acknowledge", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Acknowledge(string ticket, int ackID, bool ok) {
            object[] results = this.Invoke("Acknowledge", new object[] {
                        ticket,
                        ackID,
                        ok});
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// As with every Begin method here, the argument array must match the blocking method's
        /// parameters in order and type, because the same operation description is used for the
        /// call.
        /// </summary>
        public System.IAsyncResult BeginAcknowledge(string ticket, int ackID, bool ok, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Acknowledge", new object[] {
                        ticket,
                        ackID,
                        ok}, callback, asyncState);
        }
        
        public int EndAcknowledge(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/Refresh", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Refresh(string ticket) {
            object[] results = this.Invoke("Refresh", new object[] {
                        ticket});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginRefresh(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Refresh", new object[] {
                        ticket}, callback, asyncState);
        }
        
        public int EndRefresh(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Returns the service's reply text as it comes; a null result casts to null without an
        /// error.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/TestConfiguration", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TestConfiguration(string project, string moduleID) {
            object[] results = this.Invoke("TestConfiguration", new object[] {
                        project,
                        moduleID});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginTestConfiguration(string project, string moduleID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TestConfiguration", new object[] {
                        project,
                        moduleID}, callback, asyncState);
        }
        
        public string EndTestConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// fullInfo is passed to the service unchanged; what detail it selects is decided on the
        /// remote side.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/Version", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Version(bool fullInfo) {
            object[] results = this.Invoke("Version", new object[] {
                        fullInfo});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginVersion(bool fullInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Version", new object[] {
                        fullInfo}, callback, asyncState);
        }
        
        public string EndVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Sends the whole LPCustomerinfo record as one parameter; its fields become child elements
        /// in declaration order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SendCustomerinfo", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SendCustomerinfo(LPCustomerinfo cust) {
            object[] results = this.Invoke("SendCustomerinfo", new object[] {
                        cust});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginSendCustomerinfo(LPCustomerinfo cust, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendCustomerinfo", new object[] {
                        cust}, callback, asyncState);
        }
        
        public int EndSendCustomerinfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
    }
    
    /// <summary>
    /// XmlSerializer writes public fields in declaration order, so reordering or renaming fields
    /// changes the XML the service receives; int and DateTime fields are always sent even when left
    /// at their defaults, while null strings are left out.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/")]
    public class LPRequest {
        
        public string LPVersion;
        
        public string LicFileID;
        
        public int LicFileVersion;
        
        public int Requesttype;
        
        public int RunNo;
        
        public string Customername;
        
        public string EMailAdr;
        
        public string EntryKey;
        
        public string InstCodes;
        
        public string Modulename;
        
        public string OEMName;
        
        public string Projectname;
        
        public string Ticket;
        
        /// <summary>
        /// A date that is never set goes out as DateTime.MinValue.
        /// </summary>
        public System.DateTime LicFileDate;
    }
    
    /// <summary>
    /// The four Newsletter flags are sent as false unless set, because bool fields always
    /// serialize.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/")]
    public class LPCustomerinfo {
        
        public string Ticket;
        
        public string CompanyName;
        
        public string FirstName;
        
        public string LastName;
        
        public string Salutation;
        
        public string AcademicTitle;
        
        public string JobTitle;
        
        public string StreetAddress1;
        
        public string StreetAddress2;
        
        public string ZIP;
        
        public string City;
        
        public string State;
        
        public string Country;
        
        public string Phone1;
        
        public string Phone2;
        
        public string EMail;
        
        public string Language;
        
        public string WebAddress;
        
        public bool Newsletter1;
        
        public bool Newsletter2;
        
        public bool Newsletter3;
        
        public bool Newsletter4;
        
        public string Customer1;
        
        public string Customer2;
        
        public string EntryKey;
        
        public string Projectname;
    }
    
    /// <summary>
    /// Filled by XmlSerializer from the response; any element missing from the reply leaves the
    /// matching field at its default, null or 0.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/")]
    public class LPResult {
        
        public string Ticket;
        
        public int Ack;
        
        public string Keys;
        
        public string Errormessage;
        
        public int Returncode;
        
        public int NewWebActivationState;
    }
}
