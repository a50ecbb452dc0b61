using System;
using JaldaRa.Urzadzenia;
using System.Xml.Serialization;
using ATCompactLib.Straty;

namespace JaldaRa.Parametry
{
    /// <summary>
    /// Klasa zbierająca informacje o parametrach mierników.
    /// </summary>
    [Serializable]
    public abstract class Parametr
    {
        #region Pola / Właściwości
        public abstract Object Wartość { get; set; }
        /// <summary>
        /// Always reports Int32, whatever Wartość actually holds.
        /// </summary>
        public Type TypWartości { get { return typeof(Int32); } }
        /// <summary>
        /// Both pulse properties read Urządzenie.TypImpulsowania, so they throw while Urządzenie is
        /// null.
        /// </summary>
        public decimal Impulsowanie_m3 { get { return JaldaRa.Rejestry.Impulsowanie.PobierzImpulsowanie(Urządzenie.TypImpulsowania) / 1000; } }
        public decimal Impulsowanie_l { get { return JaldaRa.Rejestry.Impulsowanie.PobierzImpulsowanie(Urządzenie.TypImpulsowania); } }
        /// <summary>
        /// Czy dany parametr jest tylko do odczytu
        /// </summary>
        public Boolean TylkoDoOdczytu { get { return Urządzenie.ParametrTylkoDoOdczytu(NrRejestru); } }
        /// <summary>
        /// Ustawione na true jeżeli dekodowanie wartości dekodowania było nieprawidłowe
        /// </summary>
        public Boolean BłądDekodowania {get; set;}
        /// <summary>
        /// Ustawione na true jeżeli dekodowanie wartości kodowania było nieprawidłowe
        /// </summary>
        public Boolean BłądKodowania { get; set; }
        #endregion

        #region Przesłonięte metody klasy Object

        public abstract override string ToString();
        public abstract byte[] ToByteArray();
        /// <summary>
        /// Implementations catch their own exceptions and report failure through BłądDekodowania
        /// instead of throwing.
        /// </summary>
        public abstract void DekodujWartość(byte[] data);
        /// <summary>
        /// Urządzenie przypisane do parametru
        /// </summary>
        [XmlIgnore]
        public Urządzenie Urządzenie { get; set; }
        public Byte NrRejestru { get; set; }
        public String NazwaParametru { get; set; }
        #endregion
    }
}
