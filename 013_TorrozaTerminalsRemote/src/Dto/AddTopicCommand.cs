/*
 * Command with the login, password and description for creating a topic; the empty constructor
 * leaves all three null.
 */
namespace Torroza.Terminals.Remote.Dto
{
    public class AddTopicCommand
    {
        public string Login { get; set; }

        public string Password { get; set; }

        public string Description { get; set; }

        public AddTopicCommand()
        {
        }

        public AddTopicCommand(string login, string password, string description)
        {
            Login = login;
            Password = password;
            Description = description;
        }
    }
}
