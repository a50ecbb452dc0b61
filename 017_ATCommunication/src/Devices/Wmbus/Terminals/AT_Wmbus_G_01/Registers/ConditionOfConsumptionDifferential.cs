/*
 * Register 12 is a writable, four-byte differential consumption counter that reuses the
 * sign-and-magnitude coding from ConditionOfConsumptionBase; setting its Length has no effect.
 */
using AT.Communication.Registers;using Apt.Utils.Conversion;using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class ConditionOfConsumptionDifferential : ConditionOfConsumptionBase
    {
        public override byte Length
        {
            get { return 4; }
            set { }
        }

        public override byte Number
        {
            get { return 12; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }
    }
}
