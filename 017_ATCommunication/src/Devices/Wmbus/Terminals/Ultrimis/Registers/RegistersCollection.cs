/*
 * Dictionary-backed register collection for Ultrimis that decides which concrete register class
 * each register number gets.
 */
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Registers
{
    public class RegistersCollection : RegistersCollectionDictionary
    {
        public override UnsupportedRegisters UnsupportedRegisters
        {
            // Returns null, so this collection has no unsupported-register list.
            get { return null; }
        }

        /// <summary>
        /// Casts the code to its byte number and lets the base dictionary look up or create the
        /// register.
        /// </summary>
        internal IRegister GetOrCreateRegister(RegisterCodes registerCode)
        {
            return base.GetOrCreateRegister((byte)registerCode);
        }

        protected override IRegister CreateRegister(byte number)
        {
            // Provide's dictionary with my types specific to Ultrimis

            RegisterCodes registerCode = (RegisterCodes)number;

            // Numbers with no case get null. The three error-code numbers share one class, which
            // tells them apart by the code passed in.
            switch (registerCode)
            {
                case RegisterCodes.Volume:
                    return new Volume();
                case RegisterCodes.VolumeStorage1:
                    return new VolumeStorage1();
                case RegisterCodes.AccumulationNegativeContributionStorage2:
                    return new AccumulationNegativeContributionStorage2();
                case RegisterCodes.LastMonthManufacturerSpecificErrorCode: 
                case RegisterCodes.ThisMonthManufacturerSpecificErrorCode:
                case RegisterCodes.CurrentManufacturerSpecificErrorCode:
                    return new ManufacturerSpecificErrorCodeRegister(registerCode);
                default:
                    return null;
            }
        }
    }
}
