namespace Torroza.CalmeTec
{
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://distribution.vendor.example/Webservices")]
    public enum AccessRight
    {
        
        NoAccess,
        
        Preview,
        
        FullAccess,
    }
}
