/*
 * Declares the client side of a SOAP authentication service and the XML types its messages carry.
 * WCF builds a proxy from the AuthService interface. Most operations put their credentials into a
 * SOAP header: a user name and password, an RFID code or a session id, each with a Crc byte array.
 * The result is read from the response body. Results derive from WebServiceResult, whose
 * XmlInclude list lets the XmlSerializer read each subtype. Every type and action uses the one
 * Ns.Value namespace, which must match the service's.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Torroza.CalmeTec
{
    /// <summary>
    /// One constant feeds the contract, the XML types and the action strings, so changing it
    /// changes every element name and action the service receives.
    /// </summary>
    internal static class Ns { public const string Value = "http://distribution.vendor.example/Webservices"; }

    /// <summary>
    /// ConfigurationName is the contract name a client endpoint in the application configuration
    /// must give to be bound to this interface.
    /// </summary>
    [ServiceContract(Namespace = Ns.Value, ConfigurationName = "Torroza.CalmeTec.AuthService, Torroza")]
    public interface AuthService
    {
        /// <summary>
        /// Each Action is the namespace plus the operation name, e.g. Ns.Value +
        /// "/LoginByRfidNumber". ReplyAction "*" accepts a reply with any action, and SupportFaults
        /// lets the XmlSerializer read SOAP faults.
        /// </summary>
        [OperationContract(Action = Ns.Value + "/LoginByRfidNumber", ReplyAction = "*"), XmlSerializerFormat(SupportFaults = true)]
        LoginByRfidNumberResponse LoginByRfidNumber(LoginByRfidNumberRequest request);
        [OperationContract(Action = Ns.Value + "/LoginByUserName", ReplyAction = "*"), XmlSerializerFormat(SupportFaults = true)]
        LoginByUserNameResponse LoginByUserName(LoginByUserNameRequest request);
        [OperationContract(Action = Ns.Value + "/ValidateUserPassword", ReplyAction = "*"), XmlSerializerFormat(SupportFaults = true)]
        ValidateUserPasswordResponse ValidateUserPassword(ValidateUserPasswordRequest request);
        [OperationContract(Action = Ns.Value + "/IsSessionActive", ReplyAction = "*"), XmlSerializerFormat(SupportFaults = true)]
        IsSessionActiveResponse IsSessionActive(IsSessionActiveRequest request);
        /// <summary>
        /// This operation and IsInternalAddress take no request message, so they carry no session
        /// header and their request is only the operation's empty wrapper.
        /// </summary>
        [OperationContract(Action = Ns.Value + "/IsSessionActiveWithoutExtension", ReplyAction = "*"), XmlSerializerFormat(SupportFaults = true)]
        SessionStatusServiceResult IsSessionActiveWithoutExtension();
        [OperationContract(Action = Ns.Value + "/Logout", ReplyAction = "*"), XmlSerializerFormat(SupportFaults = true)]
        LogoutResponse Logout(LogoutRequest request);
        [OperationContract(Action = Ns.Value + "/IsInternalAddress", ReplyAction = "*"), XmlSerializerFormat(SupportFaults = true)]
        bool IsInternalAddress();
    }

    [Serializable, XmlType(Namespace = Ns.Value)]
    public class ServiceError
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// The XmlInclude list names the subtypes the XmlSerializer may meet where this base type is
    /// declared; a result type missing from it can't be read there.
    /// </summary>
    [Serializable, XmlType(Namespace = Ns.Value)]
    [XmlInclude(typeof(LoginServiceResult)), XmlInclude(typeof(BoolServiceResult)), XmlInclude(typeof(SessionStatusServiceResult))]
    public class WebServiceResult : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null when the reply has no Errors element.
        /// </summary>
        public ServiceError[] Errors { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    [Serializable, XmlType(Namespace = Ns.Value)]
    public class LoginServiceResult : WebServiceResult
    {
        /// <summary>
        /// IsNullable writes a null identity as an element marked xsi:nil instead of leaving it
        /// out, and such an element reads back as null.
        /// </summary>
        [XmlElement(IsNullable = true)] public Guid? Identity { get; set; }
        public AccessRight AccessRight { get; set; }
    }

    [Serializable, XmlType(Namespace = Ns.Value)]
    public class BoolServiceResult : WebServiceResult { public bool Value { get; set; } }

    [Serializable, XmlType(Namespace = Ns.Value)]
    public class SessionStatusServiceResult : WebServiceResult { public bool IsActive { get; set; } }

    [XmlType(Namespace = Ns.Value)]
    public class SecuredWebServiceHeader
    {
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Crc travels as base64 text; for example, the bytes 01 02 03 become "AQID".
        /// </summary>
        [XmlElement(DataType = "base64Binary")] public byte[] Crc { get; set; }
    }

    [XmlType(Namespace = Ns.Value)]
    public class SecuredRfidCodeHeader
    {
        public string RfidCode { get; set; }
        [XmlElement(DataType = "base64Binary")] public byte[] Crc { get; set; }
    }

    [XmlType(Namespace = Ns.Value)]
    public class SoapSessionCredentials
    {
        public Guid SessionId { get; set; }
        [XmlElement(DataType = "base64Binary")] public byte[] Crc { get; set; }
    }

    /// <summary>
    /// IsWrapped puts the body inside the element named by WrapperName. This request's body stays
    /// empty and the RFID code travels only in the header.
    /// </summary>
    [MessageContract(WrapperName = "LoginByRfidNumber", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class LoginByRfidNumberRequest { [MessageHeader(Namespace = Ns.Value)] public SecuredRfidCodeHeader SecuredRfidCodeHeader; }

    /// <summary>
    /// The result is read from a body element named after the field, LoginByRfidNumberResult,
    /// inside the response wrapper.
    /// </summary>
    [MessageContract(WrapperName = "LoginByRfidNumberResponse", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class LoginByRfidNumberResponse { [MessageBodyMember(Namespace = Ns.Value, Order = 0)] public LoginServiceResult LoginByRfidNumberResult; }

    [MessageContract(WrapperName = "LoginByUserName", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class LoginByUserNameRequest { [MessageHeader(Namespace = Ns.Value)] public SecuredWebServiceHeader SecuredWebServiceHeader; }

    [MessageContract(WrapperName = "LoginByUserNameResponse", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class LoginByUserNameResponse { [MessageBodyMember(Namespace = Ns.Value, Order = 0)] public LoginServiceResult LoginByUserNameResult; }

    [MessageContract(WrapperName = "ValidateUserPassword", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class ValidateUserPasswordRequest
    {
        /// <summary>
        /// The header names the session. The user name and password being checked go in the body,
        /// not in a header.
        /// </summary>
        [MessageHeader(Namespace = Ns.Value)] public SoapSessionCredentials SoapSessionCredentials;
        [MessageBodyMember(Namespace = Ns.Value, Order = 0)] public SecuredWebServiceHeader userCredentials;
    }

    [MessageContract(WrapperName = "ValidateUserPasswordResponse", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class ValidateUserPasswordResponse { [MessageBodyMember(Namespace = Ns.Value, Order = 0)] public BoolServiceResult ValidateUserPasswordResult; }

    [MessageContract(WrapperName = "IsSessionActive", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class IsSessionActiveRequest { [MessageHeader(Namespace = Ns.Value)] public SoapSessionCredentials SoapSessionCredentials; }

    [MessageContract(WrapperName = "IsSessionActiveResponse", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class IsSessionActiveResponse { [MessageBodyMember(Namespace = Ns.Value, Order = 0)] public SessionStatusServiceResult IsSessionActiveResult; }

    [MessageContract(WrapperName = "Logout", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class LogoutRequest { [MessageHeader(Namespace = Ns.Value)] public SoapSessionCredentials SoapSessionCredentials; }

    [MessageContract(WrapperName = "LogoutResponse", WrapperNamespace = Ns.Value, IsWrapped = true)]
    public class LogoutResponse { [MessageBodyMember(Namespace = Ns.Value, Order = 0)] public BoolServiceResult LogoutResult; }
}
