/*
 * Register 13 is a read-only, four-byte counter of consumption with error, decoded with the
 * sign-and-magnitude coding inherited from ConditionOfConsumptionBase; its Length setter ignores
 * assignments.
 */
using AT.Communication.Registers;using Apt.Utils.Conversion;using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class ConditionOfConsumptionWithError : ConditionOfConsumptionBase
    {
        public override byte Length
        {
            get { return 4; }
            set { }
        }

        public override byte Number
        {
            get { return 13; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }
    }
}
