 /*
  * Carries six independent on/off flags for the general, extended and test windows; they can be
  * set only from inside the assembly and start out false.
  */
 using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks; namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{   public class AsyncStatus {   public bool GeneralPermanent {get; internal set; }
        public bool GeneralWindow {get; internal set; }
        public bool GeneralWindowOn {get; internal set; }
        public bool ExtendedWindow {get; internal set; }
        public bool ExtendedWindowOn {get; internal set; }
        public bool TestOn {get; internal set; }
    } }
