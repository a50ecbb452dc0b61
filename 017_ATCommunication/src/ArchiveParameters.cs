/*
 * Holds the parameters of an archive request or response: a 16-bit size and an optional date, both
 * fixed by the constructor and publicly read-only.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks; namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data{ public class ArchiveParameters    {        public ArchiveParameters(ushort size, DateTime? date)
        {
            Date = date;
            Size = size;
        }
        public ushort Size {get; private set; }

         public DateTime? Date {get; private set; }
    }}
