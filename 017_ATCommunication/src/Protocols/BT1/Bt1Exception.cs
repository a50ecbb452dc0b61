/*
 * Turns a device error reported by the BT1 protocol into an AtException that carries the matching
 * AtErrorCodes value. The constructor runs the device error through a static mapping before the
 * base constructor is called, so the code is chosen before the exception object exists.
 */
using System;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.BT1.Commands.Data;

namespace AT.Communication.Protocols.BT1
{
    public class Bt1Exception : AtException
    {
        public Bt1Exception(DeviceErrors deviceError)
            : base(GetExceptionCode(deviceError))
        {
        }

        private static AtErrorCodes GetExceptionCode(DeviceErrors deviceError)
        {
            switch (deviceError)
            {
                case DeviceErrors.InvalidPinCode:
                    return AtErrorCodes.Bt1InvalidPinCode;
                case DeviceErrors.InvalidInstructionCode:
                    return AtErrorCodes.Bt1InvalidInstructionCode;
                case DeviceErrors.InvalidRegisterNumber:
                    return AtErrorCodes.Bt1InvalidRegisterNumber;
                case DeviceErrors.WrongDataAmount:
                    return AtErrorCodes.Bt1WrongDataAmount;
                case DeviceErrors.InvalidCrc:
                    return AtErrorCodes.Bt1InvalidCrc;
                case DeviceErrors.TooManyParameters:
                    return AtErrorCodes.Bt1TooManyParameters;
                // A DeviceErrors value not listed above makes the constructor itself throw
                // ArgumentOutOfRangeException, so no Bt1Exception is produced for it.
                default:
                    throw new ArgumentOutOfRangeException("deviceError");
            }
        }
    }
}
