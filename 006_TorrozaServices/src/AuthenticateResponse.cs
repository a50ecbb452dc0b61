/*
 * Holds the token field parsed from the authentication reply.
 */
namespace Torroza.Services {
    public class AuthenticateResponse  {
        public string token { get; set; }
    }
}
