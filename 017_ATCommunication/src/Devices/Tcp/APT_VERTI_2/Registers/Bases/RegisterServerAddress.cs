/*
 * Adds host-and-port format checks on encode to the string registers that hold server addresses.
 */
using System;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers.Bases
{
    public abstract class RegisterServerAddress
        :
            RegisterString
    {
        #region Overrides of RegisterString

        protected override void ValidateOnEncode(string value)
        {
            base.ValidateOnEncode(value);
            var tmp = 0u;
            var index = value.IndexOf(':');
            if (index <= 0
                || index == value.Length - 1
                || Uri.CheckHostName(value.Substring(0, index)) == UriHostNameType.Unknown
                || !uint.TryParse(value.Substring(index + 1), out tmp))
                throw new FormatException("Invalid address format");
        }

        #endregion
    }
}
