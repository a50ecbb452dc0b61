/*
 * Event data for the end of a confirmation step, pairing the request of type T with whether its
 * confirmation succeeded; the Device handlers receive it with T as a BT1 Frame.
 */
using System;
using AT.Communication.Protocols.BT1;

namespace AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02
{
    public class ConfirmationCompletedArgs<T> : EventArgs
    {
        public ConfirmationCompletedArgs(T request, bool completedSuccesful)
        {
            Request = request;
            CompletedSuccesful = completedSuccesful;
        }


        public T Request { get; private set; }

        public bool CompletedSuccesful { get; private set; }

        /// <summary>
        /// Returns one of two fixed texts chosen by CompletedSuccesful, so a log line shows the
        /// outcome but not which request it belonged to.
        /// </summary>
        public override string ToString()
        {
            if (CompletedSuccesful)
            {
                return "Confirmation completed succesful";
            }
            else
            {
                return "Confirmation failed";
            }
        }
    }
}
