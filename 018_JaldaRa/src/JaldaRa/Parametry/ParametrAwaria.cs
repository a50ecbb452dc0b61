/*
 * Holds a two-byte alarm word read from the device and shows it as the device's list of alarm
 * texts, one per line. ToByteArray returns null, so the value is read-only here.
 */
using System;
using System.Text;
using JaldaRa.Urzadzenia;
using JaldaRa.Rejestry;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrAwaria : Parametr
    {
        public override object Wartość { get; set; }
        public override byte[] ToByteArray() { return null; }

        public ParametrAwaria() : base() { }
        public ParametrAwaria(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrAwaria(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }

        public override string ToString()
        {
            // Only a boxed UInt16 is shown; a value of any other type given to the object
            // constructor renders as "-".
            if (Wartość != null && Wartość.GetType() == typeof(UInt16))
            {
                Awarie alarmyAwarie = Urządzenie.DekodujAlarmy((UInt16)Wartość);
                StringBuilder stringBuilder = new StringBuilder();

                foreach (string val in alarmyAwarie.Alarmy)
                {
                    stringBuilder.AppendLine(val);
                }
                // AppendLine leaves a line break after the last alarm, and it is trimmed here; a
                // word with no alarms gives an empty string.
                return stringBuilder.ToString().TrimEnd(new[] { '\r', '\n' });
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                 // Reads the first two bytes in the machine's byte order. With fewer than two
                 // bytes this throws, which only sets the error flag and leaves Wartość unchanged.
                 Wartość = BitConverter.ToUInt16(data, 0);
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
