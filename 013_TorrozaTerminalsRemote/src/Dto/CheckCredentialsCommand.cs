/*
 * Command pairing a login and a password to be checked; both stay null with the parameterless
 * constructor.
 */
namespace Torroza.Terminals.Remote.Dto
{
    public class CheckCredentialsCommand
    {
        public string Login { get; set; }

        public string Password { get; set; }

        public CheckCredentialsCommand()
        {
        }

        public CheckCredentialsCommand(string login, string password)
        {
            Login = login;
            Password = password;
        }
    }
}
