/*
 * Holds a raw alarm register value with its alarm and info texts. ToString joins only the alarm
 * texts, each followed by a comma.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace JaldaRa.Rejestry
{
    [Serializable]
    public class Awarie
    {
        public ushort WartośćRejestru
        {
            get;
            set;
        }

        public List<string> Alarmy
        {
            get;
            set;
        }

        public List<string> Informacje
        {
            get;
            set;
        }

        public Awarie()
        {
        }

        public Awarie(ushort WartośćRejestru, List<string> Alarmy, List<string> Informacje)
        {
            this.WartośćRejestru = WartośćRejestru;
            this.Alarmy = Alarmy;
            this.Informacje = Informacje;
        }

        /// <summary>
        /// For alarms "A" and "B" this gives "A,B,", with the trailing comma kept. With null alarms
        /// the result is an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (this.Alarmy != null)
            {
                foreach(string s in this.Alarmy)
                {
                    sb.Append(s+",");
                }
            }
            return sb.ToString();
        }
    }
}
