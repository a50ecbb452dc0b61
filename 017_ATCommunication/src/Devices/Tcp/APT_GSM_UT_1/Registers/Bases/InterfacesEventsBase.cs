/*
 * Splits an 8-byte event-state register into four InterfacesEvents, one per connection interface,
 * numbered 0 to 3. Each interface owns two bytes, low byte first. The raw 16-bit code is kept, and
 * its set bits are translated into a list of event types. Encoding is not supported.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Events;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases
{
    /// <summary>
    /// Stany zdarzeńskie wejść przyłączeniowych.
    /// </summary>
    public abstract class InterfacesEventsBase : Register<InterfacesEvents[]>
    {
        public override byte Length
        {
            // The length is fixed at four interfaces times two bytes.
            get { return 8; }
            set { }
        }

        /// <summary>
        /// Dekoduje zawartość rejestru.
        /// </summary>
        protected override InterfacesEvents[] OnDecode(byte[] data)
        {
            var result = new List<InterfacesEvents>();

            for (int i = 0; i <= 3; i++)
            {
                var lowByte = data[i * 2];
                var highByte = data[i * 2 + 1];

                var item = new InterfacesEvents();
                // For example, bytes 0x05 then 0x02 give code 0x0205 = 517, which yields
                // ForwardPulseUnregistered, ForwardPulseQueueBecomeFull and
                // BalancedPulseQueueBecomeFull.
                item.EventsCode = (ushort)(highByte * 256 + lowByte);
                item.InterfaceNumber = (byte)i;
                var items = new List<Types>();
                item.Events = items;

                // High-byte bits 0-3 are checked first, so their types come before the low-byte
                // ones in the list; higher high-byte bits produce no type.
                if ((highByte & 1) > 0)
                {
                    items.Add(Types.BalancedPulseUnregistered);
                }

                if ((highByte & 2) > 0)
                {
                    items.Add(Types.ForwardPulseUnregistered);
                }

                if ((highByte & 4) > 0)
                {
                    items.Add(Types.ReversePulseUnregistered);
                }

                if ((highByte & 8) > 0)
                {
                    items.Add(Types.DirectionPinUnacceptableState);
                }

                // Low-byte bits 0-4 map to queue and level events; bits 5-7 remain only in
                // EventsCode.
                if ((lowByte & 1) > 0)
                {
                    items.Add(Types.ForwardPulseQueueBecomeFull);
                }

                if ((lowByte & 2) > 0)
                {
                    items.Add(Types.ReversePulseQueueBecomeFull);
                }

                if ((lowByte & 4) > 0)
                {
                    items.Add(Types.BalancedPulseQueueBecomeFull);
                }

                if ((lowByte & 8) > 0)
                {
                    items.Add(Types.BalancedPulseQueueOverloaded);
                }

                if ((lowByte & 16) > 0)
                {
                    items.Add(Types.LevelAfterPulse);
                }

                result.Add(item);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Koduje przekazaną zawartość do ciągu bajtów.
        /// </summary>
        protected override byte[] OnEncode(InterfacesEvents[] value)
        {
            throw new System.NotSupportedException();
        }
    }
}
