/*
 * Adds what a wM-Bus terminal needs on top of ITerminalDevice: radio number with bounds, AField
 * and MField, AFC and RSSI, manufacturer code, header matching and decoding.
 */
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using Frame = AT.Communication.Protocols.Wmbus.Frame;

namespace AT.Communication.Interfaces
{
    public interface IWmbusTerminalDevice : ITerminalDevice
    {
        uint MinRadioNumber { get; }
        uint MaxRadioNumber { get; }
        uint RadioNumber { get; set; }
        byte[] AField { get; set; }
        byte[] MField { get; }
        decimal? Afc { get; set; }
        decimal? Rssi { get; set; }
        string ManufacturerCode { get; }

        bool IsMatched(Header header);

        void DecodeHeader(Header header);

        bool IsRotaryRegister { get; }
        MeterTypes MeterType { get; }
        void Decode(Frame frame);
    }
}
