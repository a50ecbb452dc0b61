/*
 * Checks the register set of one GSM device family and several single registers. Every code in
 * RegisterCodes must map to exactly one register. A write request's encoding must decode back
 * through a read response. Single registers must return the value they were encoded with, and an
 * event registry payload must decode into typed event records. Each test builds its own
 * collections and registers, so no state is shared between tests.
 */
using System;
using System.Linq;
using AT.Communication.Registers;
using Xunit;
using Gsm = AT.Communication.Devices.Tcp.APT_GSM_UT_1;
using GsmEvents = AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.Events;
using Requests = AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests;
using Responses = AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses;

namespace Torroza.Tests
{
    public class AptGsmRegistersTests
    {
        [Fact]
        public void CollectionHoldsOneRegisterForEveryCode()
        {
            // Reflection reads every public field of RegisterCodes, and each boxed value is
            // unboxed straight to byte, so a field of any other type would throw
            // InvalidCastException here.
            var codes = typeof(Gsm.RegisterCodes).GetFields().Select(f => (byte)f.GetValue(null)).ToList();
            var registers = new Gsm.RegistersCollection();

            // Equal counts, plus as many distinct register numbers as codes, mean the collection
            // holds no duplicate and no extra register.
            Assert.Equal(codes.Count, registers.Registers.Count);
            Assert.Equal(codes.Count, registers.Registers.Select(r => r.Number).Distinct().Count());
            // The lookup is a binary search, so this also fails when the list leaves code order.
            foreach (var code in codes)
                Assert.Equal(code, registers.GetOrCreateRegister(code)?.Number);
        }

        [Fact]
        public void ServerAndPhoneNumberWrittenAreReadBack()
        {
            var registers = new Gsm.RegistersCollection();
            // GetOrCreateRegister returns a base type, so these casts also check that each code
            // maps to the expected register class; a wrong mapping throws InvalidCastException.
            var server = (Gsm.Registers.GprsServer1)registers.GetOrCreateRegister(Gsm.RegisterCodes.GprsServer1);
            var phone = (Gsm.Registers.GsmPhoneNumber2)registers.GetOrCreateRegister(Gsm.RegisterCodes.GsmPhoneNumber2);
            Assert.False(phone.Encode("+4812345678901234"));   // 17 characters, one past the limit
            // The rejected phone number is followed by a valid one, and only the later value is
            // checked after the round trip.
            Assert.True(server.Encode("gprs.example.net"));
            Assert.True(phone.Encode("+48123456789"));
            // The write request's encoded bytes go straight into a read-response decoder, so the
            // test expects both to share one per-register layout.
            var request = new Requests.WriteRegisters(new IRegister[] { server, phone });
            request.Encode();

            var response = new Responses.ReadRegisters();
            response.Decode(request.EncodedData);

            Assert.False(response.HasError);
            Assert.Equal("gprs.example.net", response.Registers.OfType<Gsm.Registers.GprsServer1>().Single().Value);
            Assert.Equal("+48123456789", response.Registers.OfType<Gsm.Registers.GsmPhoneNumber2>().Single().Value);
        }

        [Fact]
        public void PinInterfaceNumberWrittenIsReadBack()
        {
            // Pins 0..3 get interfaces 3..0, so no interface number equals its pin number; a
            // decoder that mixed up the two fields would fail the check below.
            var pins = Enumerable.Range(0, 4).Select(i => new Gsm.Registers.Data.PinConfiguration { PinNumber = (byte)i, InterfaceNumber = (byte)(3 - i) }).ToArray();
            var written = new Gsm.Registers.PinConfig();
            Assert.True(written.Encode(pins));
            // A fresh register decodes only the written bytes, so nothing but Data carries over
            // from the writer.
            var read = new Gsm.Registers.PinConfig();
            Assert.True(read.Decode(written.Data));

            Assert.Equal(new byte[] { 3, 2, 1, 0 }, read.Value.Select(p => p.InterfaceNumber).ToArray());
        }

        [Fact]
        public void LocalIpAddressWrittenIsReadBack()
        {
            var written = new AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.GprsLocalIpAddr();
            Assert.True(written.Encode("10.1.2.3"));
            var read = new AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.GprsLocalIpAddr();
            Assert.True(read.Decode(written.Data.ToArray()));

            Assert.Equal("10.1.2.3", read.Value);
        }

        [Fact]
        public void EventRegistryReadGivesEachRecordItsDetails()
        {
            byte[] stamp = { 0x24, 0x03, 0x15, 0x10, 0x00, 0x00 };   // BCD 2024-03-15 10:00:00
            // The register code is followed by the payload length: two records of 31 bytes each
            // make 62.
            var data = new byte[] { Gsm.RegisterCodes.EventRegistry, 62 }
                .Concat(Record(0x0C, stamp, 0x00, 0x00, 0x01, 0xF4, 0x00, 0x3C, 0x00, 0x00))   // leakage: 500 pulses, 60 s
                .Concat(Record(0x63, stamp, 1, 2, 3, 4, 5, 6, 7, 8))                            // a code without own details
                .ToArray();

            var response = new Responses.ReadRegisters();
            response.Decode(data);

            Assert.False(response.HasError);
            var events = response.Registers.OfType<Gsm.Registers.EventRegistry>().Single().Value;
            // Assert.IsType needs the exact type, so a subclass would fail as well; it returns the
            // cast record for the property checks.
            var leakage = Assert.IsType<GsmEvents.LeakageEvent>(events[0]);
            Assert.Equal(new DateTime(2024, 3, 15, 10, 0, 0), leakage.FirstOccurence);
            Assert.Equal(500u, leakage.Volume);
            Assert.Equal(60u, leakage.Duration);
            // A code with no dedicated class is expected to fall back to the base EventDetails
            // type rather than fail the whole decode.
            Assert.IsType<GsmEvents.EventDetails>(events[1]);
            Assert.Equal((ushort)0x63, events[1].EventCode);
        }

        // Source 1, code, first/last/last-end occurrence, count 2, eight value bytes: 31 bytes.
        static byte[] Record(byte code, byte[] stamp, params byte[] value)
        {
            // 3 header bytes + three 6-byte stamps + 2 count bytes = 23, so 8 value bytes give 31.
            return new byte[] { 0x01, 0x00, code }.Concat(stamp).Concat(stamp).Concat(stamp)
                .Concat(new byte[] { 0x00, 0x02 }).Concat(value).ToArray();
        }

        #region Pin types and device currents

        [Fact]
        public void ReversePulsePinWithDirectionSetIsAReversePulsePin()
        {
            // Both flags are set here, and the derived PinType is expected to report ReversePulse
            // rather than the plain direction.
            Assert.Equal(Gsm.Registers.Data.PinTypes.ReversePulse, new Gsm.Registers.Data.PinConfiguration { IsReversePulse = true, Direction = true }.PinType);
        }

        [Fact]
        public void DeviceCurrentsWrittenAreReadBack()
        {
            var written = new AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.DeviceCurrents();
            Assert.True(written.Encode(new AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data.DeviceCurrents { Current = 120, Average = 45, Max = 300 }));
            var read = new AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.DeviceCurrents();
            Assert.True(read.Decode(written.Data.ToArray()));

            // The three values are distinct, so swapped fields would be caught.
            Assert.Equal(new short[] { 120, 45, 300 }, new[] { read.Value.Current, read.Value.Average, read.Value.Max });
        }

        [Fact]
        public void NineteenDigitIccidWrittenIsReadBack()
        {
            var written = new AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.GsmIccid();
            // All 19 digits are passed as a decimal literal and must survive the round trip
            // unchanged.
            Assert.True(written.Encode(8948012345678901234m));
            var read = new AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.GsmIccid();
            Assert.True(read.Decode(written.Data.ToArray()));
            Assert.Equal(8948012345678901234m, read.Value);
        }

        #endregion
    }
}
