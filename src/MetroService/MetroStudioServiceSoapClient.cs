#pragma warning disable 1591

namespace MetroGraphicsPackage.MetroService {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CheckForUpdatesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CheckForUpdates", Namespace="http://tempuri.org/", Order=0)]
        public MetroGraphicsPackage.MetroService.CheckForUpdatesRequestBody Body;
        
        public CheckForUpdatesRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CheckForUpdatesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string version;
        
        public CheckForUpdatesRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CheckForUpdatesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CheckForUpdatesResponse", Namespace="http://tempuri.org/", Order=0)]
        public MetroGraphicsPackage.MetroService.CheckForUpdatesResponseBody Body;
        
        public CheckForUpdatesResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CheckForUpdatesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string CheckForUpdatesResult;
        
        public CheckForUpdatesResponseBody() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface MetroStudioServiceSoapChannel : MetroGraphicsPackage.MetroService.MetroStudioServiceSoap, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class MetroStudioServiceSoapClient : System.ServiceModel.ClientBase<MetroGraphicsPackage.MetroService.MetroStudioServiceSoap>, MetroGraphicsPackage.MetroService.MetroStudioServiceSoap {
        
        public MetroStudioServiceSoapClient() {
        }
        
        public MetroStudioServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MetroGraphicsPackage.MetroService.CheckForUpdatesResponse MetroGraphicsPackage.MetroService.MetroStudioServiceSoap.CheckForUpdates(MetroGraphicsPackage.MetroService.CheckForUpdatesRequest request) {
            return base.Channel.CheckForUpdates(request);
        }
        
        public string CheckForUpdates(string version) {
            MetroGraphicsPackage.MetroService.CheckForUpdatesRequest inValue = new MetroGraphicsPackage.MetroService.CheckForUpdatesRequest();
            inValue.Body = new MetroGraphicsPackage.MetroService.CheckForUpdatesRequestBody();
            inValue.Body.version = version;
            MetroGraphicsPackage.MetroService.CheckForUpdatesResponse retVal = ((MetroGraphicsPackage.MetroService.MetroStudioServiceSoap)(this)).CheckForUpdates(inValue);
            return retVal.Body.CheckForUpdatesResult;
        }
    }
}

#pragma warning restore 1591
