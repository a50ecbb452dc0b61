/*
 * XML types for the replies of a key service, in their own namespace constant. Each response class
 * wraps one result, a DeviceAesKeyResult, a DeviceAesKeyListResult or a BoolServiceResult, in a
 * body element named after its field. All results derive from WebServiceResult, which carries the
 * service's errors. The names repeat those in Torroza.CalmeTec, but the types are distinct because
 * each is bound to its own namespace.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Torroza.PeltaTro
{
    internal static class Ns { public const string Value = "http://keys.service.example/Webservices"; }

    [Serializable, XmlType(Namespace = Ns.Value)]
    public class ServiceError
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// XmlInclude lets a member typed as this base hold, and read back, any listed subtype.
    /// </summary>
    [Serializable, XmlType(Namespace = Ns.Value)]
    [XmlInclude(typeof(DeviceAesKeyListResult)), XmlInclude(typeof(DeviceAesKeyResult)), XmlInclude(typeof(BoolServiceResult))]
    public class WebServiceResult : INotifyPropertyChanged
    {
        /// <summary>
        /// The XmlSerializer requires every serialized member of a type to have an Order once one
        /// member does, so Errors is fixed first and BoolServiceResult's Value also carries an
        /// Order.
        /// </summary>
        [XmlArray(Order = 0)] public ServiceError[] Errors { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    [Serializable, XmlType(Namespace = Ns.Value)]
    public class BoolServiceResult : WebServiceResult { [XmlElement(Order = 0)] public bool Value { get; set; } }

    [Serializable, XmlType(Namespace = Ns.Value)]
    public class AesKeyWithDeviceData
    {
        /// <summary>
        /// A nil element reads as null here.
        /// </summary>
        [XmlElement(IsNullable = true)] public int? DeviceType_Id { get; set; }
        public string SerialNumber { get; set; }
        /// <summary>
        /// The key bytes arrive as base64 text and are decoded into this array.
        /// </summary>
        [XmlElement(DataType = "base64Binary")] public byte[] Value { get; set; }
    }

    [XmlType(Namespace = Ns.Value)]
    public class SoapSessionCredentials
    {
        public Guid SessionId { get; set; }
        [XmlElement(DataType = "base64Binary")] public byte[] Crc { get; set; }
    }

    /// <summary>
    /// Each response wrapper carries one body element, named after its field, that holds the
    /// operation's result.
    /// </summary>
    [MessageContract(WrapperName = "GetDeviceAesKeyResponse", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class GetDeviceAesKeyResponse { [MessageBodyMember(Namespace = Ns.Value, Order = 0)] public DeviceAesKeyResult GetDeviceAesKeyResult; }

    [MessageContract(WrapperName = "GetDeviceAesKeyListResponse", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class GetDeviceAesKeyListResponse { [MessageBodyMember(Namespace = Ns.Value, Order = 0)] public DeviceAesKeyListResult GetDeviceAesKeyListResult; }

    [MessageContract(WrapperName = "ReleaseDeviceAesKeyResponse", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class ReleaseDeviceAesKeyResponse { [MessageBodyMember(Namespace = Ns.Value, Order = 0)] public BoolServiceResult ReleaseDeviceAesKeyResult; }
}
