#pragma warning disable 1591

namespace Torroza.CalmeTec {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AuthServiceClient : System.ServiceModel.ClientBase<AuthService>, AuthService {
        
        public AuthServiceClient() {
        }
        
        public AuthServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AuthServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AuthServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AuthServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Torroza.CalmeTec.LoginByRfidNumberResponse AuthService.LoginByRfidNumber(Torroza.CalmeTec.LoginByRfidNumberRequest request) {
            return base.Channel.LoginByRfidNumber(request);
        }
        
        public Torroza.CalmeTec.LoginServiceResult LoginByRfidNumber(Torroza.CalmeTec.SecuredRfidCodeHeader SecuredRfidCodeHeader) {
            Torroza.CalmeTec.LoginByRfidNumberRequest inValue = new Torroza.CalmeTec.LoginByRfidNumberRequest();
            inValue.SecuredRfidCodeHeader = SecuredRfidCodeHeader;
            Torroza.CalmeTec.LoginByRfidNumberResponse retVal = ((Torroza.CalmeTec.AuthService)(this)).LoginByRfidNumber(inValue);
            return retVal.LoginByRfidNumberResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Torroza.CalmeTec.LoginByUserNameResponse AuthService.LoginByUserName(Torroza.CalmeTec.LoginByUserNameRequest request) {
            return base.Channel.LoginByUserName(request);
        }
        
        public Torroza.CalmeTec.LoginServiceResult LoginByUserName(Torroza.CalmeTec.SecuredWebServiceHeader SecuredWebServiceHeader) {
            Torroza.CalmeTec.LoginByUserNameRequest inValue = new Torroza.CalmeTec.LoginByUserNameRequest();
            inValue.SecuredWebServiceHeader = SecuredWebServiceHeader;
            Torroza.CalmeTec.LoginByUserNameResponse retVal = ((Torroza.CalmeTec.AuthService)(this)).LoginByUserName(inValue);
            return retVal.LoginByUserNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Torroza.CalmeTec.ValidateUserPasswordResponse AuthService.ValidateUserPassword(Torroza.CalmeTec.ValidateUserPasswordRequest request) {
            return base.Channel.ValidateUserPassword(request);
        }
        
        public Torroza.CalmeTec.BoolServiceResult ValidateUserPassword(Torroza.CalmeTec.SoapSessionCredentials SoapSessionCredentials, Torroza.CalmeTec.SecuredWebServiceHeader userCredentials) {
            Torroza.CalmeTec.ValidateUserPasswordRequest inValue = new Torroza.CalmeTec.ValidateUserPasswordRequest();
            inValue.SoapSessionCredentials = SoapSessionCredentials;
            inValue.userCredentials = userCredentials;
            Torroza.CalmeTec.ValidateUserPasswordResponse retVal = ((Torroza.CalmeTec.AuthService)(this)).ValidateUserPassword(inValue);
            return retVal.ValidateUserPasswordResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Torroza.CalmeTec.IsSessionActiveResponse AuthService.IsSessionActive(Torroza.CalmeTec.IsSessionActiveRequest request) {
            return base.Channel.IsSessionActive(request);
        }
        
        public Torroza.CalmeTec.SessionStatusServiceResult IsSessionActive(Torroza.CalmeTec.SoapSessionCredentials SoapSessionCredentials) {
            Torroza.CalmeTec.IsSessionActiveRequest inValue = new Torroza.CalmeTec.IsSessionActiveRequest();
            inValue.SoapSessionCredentials = SoapSessionCredentials;
            Torroza.CalmeTec.IsSessionActiveResponse retVal = ((Torroza.CalmeTec.AuthService)(this)).IsSessionActive(inValue);
            return retVal.IsSessionActiveResult;
        }
        
        public Torroza.CalmeTec.SessionStatusServiceResult IsSessionActiveWithoutExtension() {
            return base.Channel.IsSessionActiveWithoutExtension();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Torroza.CalmeTec.LogoutResponse AuthService.Logout(Torroza.CalmeTec.LogoutRequest request) {
            return base.Channel.Logout(request);
        }
        
        public Torroza.CalmeTec.BoolServiceResult Logout(Torroza.CalmeTec.SoapSessionCredentials SoapSessionCredentials) {
            Torroza.CalmeTec.LogoutRequest inValue = new Torroza.CalmeTec.LogoutRequest();
            inValue.SoapSessionCredentials = SoapSessionCredentials;
            Torroza.CalmeTec.LogoutResponse retVal = ((Torroza.CalmeTec.AuthService)(this)).Logout(inValue);
            return retVal.LogoutResult;
        }
        
        public bool IsInternalAddress() {
            return base.Channel.IsInternalAddress();
        }
    }
}
#pragma warning restore 1591
