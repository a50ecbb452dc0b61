#pragma warning disable 1591

namespace Torroza.PeltaTro {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://keys.service.example/Webservices")]
    public class DeviceAesKeyListResult : WebServiceResult {
        
        private AesKeyWithDeviceData[] keysField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public AesKeyWithDeviceData[] Keys {
            get {
                return this.keysField;
            }
            set {
                this.keysField = value;
                this.RaisePropertyChanged("Keys");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://keys.service.example/Webservices")]
    public class DeviceAesKeyResult : WebServiceResult {
        
        private byte[] keyValueField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=0)]
        public byte[] KeyValue {
            get {
                return this.keyValueField;
            }
            set {
                this.keyValueField = value;
                this.RaisePropertyChanged("KeyValue");
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDeviceAesKey", WrapperNamespace="http://keys.service.example/Webservices", IsWrapped=true)]
    public class GetDeviceAesKeyRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://keys.service.example/Webservices")]
        public Torroza.PeltaTro.SoapSessionCredentials SoapSessionCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://keys.service.example/Webservices", Order=0)]
        public int deviceTypeId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://keys.service.example/Webservices", Order=1)]
        public string deviceSerialNumber;
        
        public GetDeviceAesKeyRequest() {
        }
        
        public GetDeviceAesKeyRequest(Torroza.PeltaTro.SoapSessionCredentials SoapSessionCredentials, int deviceTypeId, string deviceSerialNumber) {
            this.SoapSessionCredentials = SoapSessionCredentials;
            this.deviceTypeId = deviceTypeId;
            this.deviceSerialNumber = deviceSerialNumber;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDeviceAesKeyList", WrapperNamespace="http://keys.service.example/Webservices", IsWrapped=true)]
    public class GetDeviceAesKeyListRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://keys.service.example/Webservices")]
        public Torroza.PeltaTro.SoapSessionCredentials SoapSessionCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://keys.service.example/Webservices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> lastModificationDate;
        
        public GetDeviceAesKeyListRequest() {
        }
        
        public GetDeviceAesKeyListRequest(Torroza.PeltaTro.SoapSessionCredentials SoapSessionCredentials, System.Nullable<System.DateTime> lastModificationDate) {
            this.SoapSessionCredentials = SoapSessionCredentials;
            this.lastModificationDate = lastModificationDate;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ReleaseDeviceAesKey", WrapperNamespace="http://keys.service.example/Webservices", IsWrapped=true)]
    public class ReleaseDeviceAesKeyRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://keys.service.example/Webservices")]
        public Torroza.PeltaTro.SoapSessionCredentials SoapSessionCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://keys.service.example/Webservices", Order=0)]
        public int deviceTypeId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://keys.service.example/Webservices", Order=1)]
        public string deviceSerialNumber;
        
        public ReleaseDeviceAesKeyRequest() {
        }
        
        public ReleaseDeviceAesKeyRequest(Torroza.PeltaTro.SoapSessionCredentials SoapSessionCredentials, int deviceTypeId, string deviceSerialNumber) {
            this.SoapSessionCredentials = SoapSessionCredentials;
            this.deviceTypeId = deviceTypeId;
            this.deviceSerialNumber = deviceSerialNumber;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PeltaTroSoapClient : System.ServiceModel.ClientBase<PeltaTroSoap>, PeltaTroSoap {
        
        public PeltaTroSoapClient() {
        }
        
        public PeltaTroSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PeltaTroSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PeltaTroSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PeltaTroSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Torroza.PeltaTro.GetDeviceAesKeyResponse Torroza.PeltaTro.PeltaTroSoap.GetDeviceAesKey(Torroza.PeltaTro.GetDeviceAesKeyRequest request) {
            return base.Channel.GetDeviceAesKey(request);
        }
        
        public Torroza.PeltaTro.DeviceAesKeyResult GetDeviceAesKey(Torroza.PeltaTro.SoapSessionCredentials SoapSessionCredentials, int deviceTypeId, string deviceSerialNumber) {
            Torroza.PeltaTro.GetDeviceAesKeyRequest inValue = new Torroza.PeltaTro.GetDeviceAesKeyRequest();
            inValue.SoapSessionCredentials = SoapSessionCredentials;
            inValue.deviceTypeId = deviceTypeId;
            inValue.deviceSerialNumber = deviceSerialNumber;
            Torroza.PeltaTro.GetDeviceAesKeyResponse retVal = ((Torroza.PeltaTro.PeltaTroSoap)(this)).GetDeviceAesKey(inValue);
            return retVal.GetDeviceAesKeyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Torroza.PeltaTro.GetDeviceAesKeyListResponse Torroza.PeltaTro.PeltaTroSoap.GetDeviceAesKeyList(Torroza.PeltaTro.GetDeviceAesKeyListRequest request) {
            return base.Channel.GetDeviceAesKeyList(request);
        }
        
        public Torroza.PeltaTro.DeviceAesKeyListResult GetDeviceAesKeyList(Torroza.PeltaTro.SoapSessionCredentials SoapSessionCredentials, System.Nullable<System.DateTime> lastModificationDate) {
            Torroza.PeltaTro.GetDeviceAesKeyListRequest inValue = new Torroza.PeltaTro.GetDeviceAesKeyListRequest();
            inValue.SoapSessionCredentials = SoapSessionCredentials;
            inValue.lastModificationDate = lastModificationDate;
            Torroza.PeltaTro.GetDeviceAesKeyListResponse retVal = ((Torroza.PeltaTro.PeltaTroSoap)(this)).GetDeviceAesKeyList(inValue);
            return retVal.GetDeviceAesKeyListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Torroza.PeltaTro.ReleaseDeviceAesKeyResponse Torroza.PeltaTro.PeltaTroSoap.ReleaseDeviceAesKey(Torroza.PeltaTro.ReleaseDeviceAesKeyRequest request) {
            return base.Channel.ReleaseDeviceAesKey(request);
        }
        
        public Torroza.PeltaTro.BoolServiceResult ReleaseDeviceAesKey(Torroza.PeltaTro.SoapSessionCredentials SoapSessionCredentials, int deviceTypeId, string deviceSerialNumber) {
            Torroza.PeltaTro.ReleaseDeviceAesKeyRequest inValue = new Torroza.PeltaTro.ReleaseDeviceAesKeyRequest();
            inValue.SoapSessionCredentials = SoapSessionCredentials;
            inValue.deviceTypeId = deviceTypeId;
            inValue.deviceSerialNumber = deviceSerialNumber;
            Torroza.PeltaTro.ReleaseDeviceAesKeyResponse retVal = ((Torroza.PeltaTro.PeltaTroSoap)(this)).ReleaseDeviceAesKey(inValue);
            return retVal.ReleaseDeviceAesKeyResult;
        }
    }
}
#pragma warning restore 1591
