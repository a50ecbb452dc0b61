/*
 * Keeps a wM-Bus configuration as a raw 15-byte array and checks only its length on the way in and
 * out. ToString reads each byte as a register number and lists the device's name for it, skipping
 * 0xFF entries.
 */
using JaldaRa.Urzadzenia;
using InkasentLang;
using System;
using System.Text;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrKonfiguracjaWmbus : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrKonfiguracjaWmbus()
        {
        }

        public ParametrKonfiguracjaWmbus(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrKonfiguracjaWmbus(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray()
        {
            try
            {
                byte[] mess = new byte[15];
                if (this.Wartość != null && this.Wartość.GetType() == typeof(byte[]) && ((byte[])this.Wartość).Length == 15)
                {
                    // Returns the stored array itself, not a copy, so changing the result also
                    // changes Wartość.
                    mess = (byte[])this.Wartość;
                }
                else
                {
                    // Any other value is reported through the error flag and encoded as 15 zero
                    // bytes.
                    BłądKodowania = true;
                }

                return mess;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string ToString()
        {
            if (this.Wartość != null && this.Wartość.GetType() == typeof(byte[]))
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in (byte[])Wartość)
                {
                    // 0xFF entries are skipped, so a frame of 0x03 followed by fourteen 0xFF lists
                    // only the name of register 3.
                    if (b != 0xFF)
                        sb.AppendLine(Urządzenie.PobierzNazwęParametru(b));
                }
                return sb.ToString();
            }
            else
                return "-";
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // A length other than 15 sets the error flag and leaves Wartość unchanged; a null
                // array throws and is caught.
                if (data.Length == 15)
                {
                    // The received array is kept by reference.
                    Wartość = data;
                    BłądDekodowania = false;
                }
                else
                {
                    BłądDekodowania = true;
                }
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }

    }
}
