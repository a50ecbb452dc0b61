namespace Torroza.PeltaTro
{
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://keys.service.example/Webservices", ConfigurationName="Torroza.PeltaTro.PeltaTroSoap, Torroza")]
    public interface PeltaTroSoap
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://keys.service.example/Webservices/GetDeviceAesKey", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WebServiceResult))]
        GetDeviceAesKeyResponse GetDeviceAesKey(GetDeviceAesKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://keys.service.example/Webservices/GetDeviceAesKeyList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WebServiceResult))]
        GetDeviceAesKeyListResponse GetDeviceAesKeyList(GetDeviceAesKeyListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://keys.service.example/Webservices/ReleaseDeviceAesKey", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WebServiceResult))]
        ReleaseDeviceAesKeyResponse ReleaseDeviceAesKey(ReleaseDeviceAesKeyRequest request);
    }
}
