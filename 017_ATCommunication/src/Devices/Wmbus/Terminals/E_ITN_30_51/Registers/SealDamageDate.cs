/*
 * Decodes register 2, a read-only seal-damage date in the same two-byte packing as the read date,
 * where a zero day or month means no date. A present date marks the register as carrying alarm
 * details. SetAlarmDetails then records the seal-damage alarm as occurred, with that date as its
 * first occurrence start and flagged for checking.
 */
using System;
using AT.Communication.Registers;
using AT.Models.Events;
using AT.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class SealDamageDate : Register<DateTime?>
    {
        public override Byte Length
        {
            get
            {
                return 2; //Ilość danych do odkodowania i zakodowania. Jest częścią info z treści.
            }
            set
            {
            }
        }

        public override Byte Number
        {
            get
            {
                return 2;
            }
        }

        public override Boolean IsReadOnly
        {
            get
            {
                return true;
            }
        }

        protected override DateTime? OnDecode(Byte[] data)
        {
            var day = data[0] & 0x1F;
            var month = ((data[0] & 0xE0) >> 5) | ((data[1] & 0x01) << 3);
            var year = ((data[1] & 0xFE) >> 1) + 2000;

            // A zero day or month returns null instead of letting the DateTime constructor throw,
            // which also covers two all-zero bytes.
            if (day == 0 || month == 0)
                return null;

            return new DateTime(year, month, day);
        }

        protected override Byte[] OnEncode(DateTime? value)
        {
            var data = new Byte[2];

            // A null value stays as two zero bytes, which decode back to null.
            if (value != null)
            {
                Byte day = (Byte)value.Value.Day;
                Byte month = (Byte)value.Value.Month;
                Byte year = (Byte)((value.Value.Year - 2000) & 0x7F);

                data[0] = day;
                data[0] = (Byte)(data[0] | (month << 5));
                data[1] = (Byte)(month >> 3);
                data[1] = (Byte)(data[1] | (year << 1));
            }

            return data;
        }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Without a decoded date the collection is left untouched.
            if (!this.HasAlarmDetails)
                return;

            var damageAlarm = collection.GetOrCreateAlarm(Types.SealDamage);
            damageAlarm.FirstOccurenceStartDate = this.Value;
            damageAlarm.CheckFirstOccurenceStartDate = true;
            damageAlarm.Occurred = true;
        }

        internal override Boolean HasAlarmDetails
        {
            get
            {
                return this.Value != null;
            }
        }

        public override Boolean IsEvent
        {
            get
            {
                return true;
            }
        }
    }
}
