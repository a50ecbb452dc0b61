/*
 * Marks the "SNOK" reply, which CerisDongle Frame.GetCommand maps to this type.
 */
namespace AT.Communication.Protocols.CerisDongle.Commands.Responses
{
    public class ListReceived : ResponseBase
    {
        public override string Command
        {
            get { return "SNOK"; }
        }
    }
}
