/*
 * Holds an hourly archive result: a size, an optional date and an array of raw unsigned records,
 * all passed to the constructor and readable but not settable from outside the class.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks; namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data{ public  class ArchiveHours        {   public ArchiveHours(int size,DateTime? date, uint[] records)
        {
            Records = records;
            Date = date;
            Size = size;

        }
        public int Size {get; private set; }

         public DateTime? Date {get; private set; }

         public uint[] Records {get; private set; }



    }}
