/*
 * Exercises the JaldaRa device layer. It covers the factory that turns a maker code, hardware byte
 * and software byte, a device type or a display name into a module class. It also covers the
 * decoding of a module's additional-parameter block into event registers and the encoding checks
 * of single parameters. Each test builds its devices through the static factory and reads results
 * back through the Parametry dictionary and each parameter's Wartość and error flags.
 */
using System;
using JaldaRa.Enum;
using JaldaRa.Parametry;
using JaldaRa.Urzadzenia;
using Xunit;

namespace Torroza.Tests
{
    public class JaldaRaDevicesTests
    {
        [Fact]
        public void FactoryPicksTheModuleFromMakerHardwareAndSoftware()
        {
            Assert.IsType<AT_WMBUS_16_1>(Urządzenie.UtwórzUrządzenie("APA", (byte)TypUrządzenia.WATERMETER, 5));
            // A lowercase maker code still resolves here, so the maker lookup does not depend on
            // case.
            Assert.IsType<SOLVODEX_NA_3>(Urządzenie.UtwórzUrządzenie("apa", (byte)TypUrządzenia.WATERMETER, 12));
            Assert.IsType<ULTRIMIS>(Urządzenie.UtwórzUrządzenie("APA", (byte)TypUrządzenia.SOLVODEX_NA_1, 1));
            Assert.IsType<AT_WMBUS_04>(Urządzenie.UtwórzUrządzenie("APT", (byte)TypUrządzenia.AT_WMBUS_04, 0));
            // A module can also fix its medium: Hw 3 of maker AMX yields a gas meter.
            var gazomierz = Urządzenie.UtwórzUrządzenie("AMX", 3, 0);
            Assert.IsType<AMX_03>(gazomierz);
            Assert.Equal(TypMedium.Gazomierz, gazomierz.TypMedium);

            // An unknown Sw, an unknown maker and an unknown Hw each give null rather than an
            // exception.
            Assert.Null(Urządzenie.UtwórzUrządzenie("APA", (byte)TypUrządzenia.WATERMETER, 99));
            Assert.Null(Urządzenie.UtwórzUrządzenie("XYZ", 1, 1));
            Assert.Null(Urządzenie.UtwórzUrządzenie("AMX", 4, 0));

            // Each module's own maker code, Hw and Sw lead the factory back to the same module.
            foreach (byte sw in new byte[] { 5, 6, 8, 9, 10, 11, 12, 13, 14, 17, 18, 20 })
            {
                // A module's own KodProducenta, Hw and Sw1 must choose its class again, so a new
                // module whose codes another module also matches breaks this loop.
                var urządzenie = Urządzenie.UtwórzUrządzenie("APA", (byte)TypUrządzenia.WATERMETER, sw);
                Assert.IsType(urządzenie.GetType(), Urządzenie.UtwórzUrządzenie(urządzenie.KodProducenta, urządzenie.Hw, urządzenie.Sw1));
            }
            // Every device type that the type-only overload can build must report that type and
            // survive the same round trip; types for which it returns null are skipped.
            foreach (var typ in (TypUrządzenia[])System.Enum.GetValues(typeof(TypUrządzenia)))
            {
                var urządzenie = Urządzenie.UtwórzUrządzenie(typ);
                if (urządzenie == null) continue;
                Assert.Equal(typ, urządzenie.TypUrządzenia);
                Assert.IsType(urządzenie.GetType(), Urządzenie.UtwórzUrządzenie(urządzenie.KodProducenta, urządzenie.Hw, urządzenie.Sw1));
            }

            Assert.True(Urządzenie.UtwórzUrządzenie("APA", (byte)TypUrządzenia.WATERMETER, 18).is16());
            Assert.True(Urządzenie.UtwórzUrządzenie("APA", (byte)TypUrządzenia.WATERMETER, 8).isOms());
            Assert.False(Urządzenie.UtwórzUrządzenie("APA", (byte)TypUrządzenia.WATERMETER, 20).isOms());
        }

        [Fact]
        public void ProfileTypeNameLeadsBackToTheSameModel()
        {
            // a profile stores the device as its display name and rebuilds it from that name on load
            foreach (var typ in new[] { TypUrządzenia.AMX_03, TypUrządzenia.AT_WMBUS_08_2, TypUrządzenia.AT_WMBUS_04 })
            {
                var urządzenie = Urządzenie.UtwórzUrządzenie(typ);
                Assert.IsType(urządzenie.GetType(), Urządzenie.UtwórzUrządzenie(urządzenie.NazwaUrządzenia));
            }
        }

        /// <summary>
        /// Packs a date into three bytes and drops the seconds. The first byte holds the minute in
        /// bits 0–5 and the hour's low two bits above it. The second holds the day in bits 0–4 and
        /// the hour's upper three bits above it. The third holds the month with the year's low
        /// three bits above it. For 14 March 10:45 the first two bytes are 45 | 2&lt;&lt;6 = 173
        /// and 14 | 2&lt;&lt;5 = 78.
        /// </summary>
        static byte[] Data3B(DateTime t)
        {
            return new[] { (byte)(t.Minute | (t.Hour & 3) << 6), (byte)(t.Day | (t.Hour >> 2) << 5), (byte)(t.Month | (t.Year & 7) << 5) };
        }

        [Fact]
        public void Is16ModuleDecodesEventRegistersOfTheAdditionalParameters()
        {
            // Only the year's low three bits are encoded, and the asserts expect the decoder to
            // give back last year's full date from them.
            var pierwsze = new DateTime(DateTime.Now.Year - 1, 3, 14, 10, 45, 0);
            var ostatnie = new DateTime(DateTime.Now.Year - 1, 11, 2, 23, 5, 0);
            var dane = new byte[0];
            // Appends by copying into a new, longer array each time; the lambda reassigns the
            // captured dane.
            Action<byte[]> dodaj = b => { var d = new byte[dane.Length + b.Length]; dane.CopyTo(d, 0); b.CopyTo(d, dane.Length); dane = d; };
            // 0x80: first, last, count 7, duration 360 × 10 s; 0x8B: first, duration 6 × 10 s; filler 0xFF ends the data.
            dodaj(new byte[] { 0x80 }); dodaj(Data3B(pierwsze)); dodaj(Data3B(ostatnie)); dodaj(new byte[] { 7, 0x68, 0x01, 0x00 });
            // 0x68, 0x01 read little-endian are 104 + 256 = 360, and 360 × 10 s is one hour; the
            // 0x8B block has one date and a three-byte duration, 6 × 10 s = one minute.
            dodaj(new byte[] { 0x8B }); dodaj(Data3B(ostatnie)); dodaj(new byte[] { 6, 0, 0 });
            // The 0x8E block after the 0xFF filler must not be decoded, which the last assert
            // checks.
            dodaj(new byte[] { 0xFF, 0x8E }); dodaj(Data3B(pierwsze)); dodaj(Data3B(ostatnie)); dodaj(new byte[] { 1 });

            var urządzenie = Urządzenie.UtwórzUrządzenie("APA", (byte)TypUrządzenia.WATERMETER, 5);
            urządzenie.DekodujDaneOdbebrane(dane);

            // Each decoded event register holds its fields as a Parametr array in the order they
            // were written.
            var magnes = (Parametr[])urządzenie.Parametry[0x80].Wartość;
            Assert.Equal(pierwsze, (DateTime)magnes[0].Wartość);
            Assert.Equal(ostatnie, (DateTime)magnes[1].Wartość);
            Assert.Equal(7, (int)magnes[2].Wartość);
            Assert.Equal(TimeSpan.FromHours(1), (TimeSpan)magnes[3].Wartość);
            Assert.Equal("Zdarzenie: pole magnetyczne", urządzenie.Parametry[0x80].NazwaParametru);

            var bateria = (Parametr[])urządzenie.Parametry[0x8B].Wartość;
            Assert.Equal(ostatnie, (DateTime)bateria[0].Wartość);
            Assert.Equal(TimeSpan.FromMinutes(1), (TimeSpan)bateria[1].Wartość);

            Assert.False(urządzenie.Parametry.ContainsKey(0x8E));
        }

        [Fact]
        public void TimeParameterDecodesTheClockItEncodes()
        {
            var parametr = new ParametrCzas3B();
            var przed = DateTime.Now.TimeOfDay;
            // A fresh ParametrCzas3B encodes the current time of day, and decoding it back must
            // land between the clocks taken before and after. The lower bound is cut to whole
            // seconds because the round trip gives back no fraction of a second.
            parametr.DekodujWartość(parametr.ToByteArray());
            var po = DateTime.Now.TimeOfDay;
            Assert.False(parametr.BłądDekodowania);
            Assert.InRange((TimeSpan)parametr.Wartość, new TimeSpan(przed.Hours, przed.Minutes, przed.Seconds), po);
        }

        [Fact]
        public void OlderModuleTakesPulsingAndReadDateBeforeItsHistory()
        {
            var urządzenie = Urządzenie.UtwórzUrządzenie("APT", (byte)TypUrządzenia.AT_WMBUS_04, 4);
            // Register 0x12 sets the pulsing; with value 2, a count of 100 (bytes read
            // little-endian) decodes to 1.000, so each count is worth 0.01 here.
            urządzenie.DekodujParametr(0x12, new byte[] { 2 });
            Assert.Equal(1.000m, (decimal)new ParametrObjętość(urządzenie, 2, new byte[] { 100, 0, 0, 0 }).Wartość);

            var data = new DateTime(2024, 5, 31, 12, 0, 0);
            // Writing the date register through DodajParametrDoZapisu also updates the value held
            // in Parametry at once.
            urządzenie.DodajParametrDoZapisu(urządzenie.RejestrDaty, data);
            Assert.Equal(data, urządzenie.Parametry[urządzenie.RejestrDaty].Wartość);
        }

        [Fact]
        public void VoltageThatDoesNotFitTheByteFlagsAnEncodingError()
        {
            // 13 does not fit the one-byte voltage encoding; ToByteArray reports this through
            // BłądKodowania without throwing.
            var napięcie = new ParametrNapięcie { Wartość = 13m };
            napięcie.ToByteArray();
            Assert.True(napięcie.BłądKodowania);
        }

        [Fact]
        public void SecondFlowWithoutItsScalingRegisterFlagsAnEncodingError()
        {
            // A second flow made on its own has no device and so no scaling register, and encoding
            // it sets BłądKodowania.
            var przepływ = new ParametrPrzepływSekundowy { Wartość = 1m };
            przepływ.ToByteArray();
            Assert.True(przepływ.BłądKodowania);
        }
    }
}
