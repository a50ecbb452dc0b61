using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    /// <summary>
    /// Liczba dni z rz?du, w ktorych nie wykryto przep?ywu, po kt?rych nast?puje aktywacja alarmu NSD
    /// Zakres warto?ci: 1 - 255 dni
    /// </summary>
    public class StandstillDays : RegisterByte
    {
        /// <summary>
        /// Domyslna wartosc rejestru
        /// 30 dni.
        /// </summary>
        public Byte DefaultValue
        {
            get
            {
                return 30;
            }
        }

        /// <summary>
        /// Maksymalna wartosc w rejestrze
        /// </summary>
        public override byte MaxValue
        {
            get
            {
                return 0xFF;
            }
        }

        /// <summary>
        /// Minimalna wartosc w rejestrze
        /// </summary>
        public override byte MinValue
        {
            get
            {
                // Zero is below the minimum, so at least one day is required.
                return 1;
            }
        }

        /// <summary>
        /// Numer rejestru
        /// </summary>
        public override byte Number
        {
            get { return 1; }
        }

        /// <summary>
        /// Wielkosc rejestru
        /// </summary>
        public override byte Length
        {
            get { return 1; }
        }

        /// <summary>
        /// Czy rejestr tylko do odczytu
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
    }
}
