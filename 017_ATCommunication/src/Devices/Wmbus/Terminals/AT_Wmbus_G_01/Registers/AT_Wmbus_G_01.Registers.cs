using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;
using System.Text;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    /// <summary>
    /// AES ключ.
    /// </summary>
    public class AesKey : RegisterBytes
    {
        /// <summary>
        /// Gets the length registry data.
        /// </summary>
        public override byte Length
        {
            // The key is always exactly 16 bytes. The setter ignores any assigned value, so Length
            // stays fixed.
            get { return 16; }
            set { }
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get { return 3; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the initialize value.
        /// </summary>
        /// <value>
        /// The initialize value.
        /// </value>
        public override byte InitializeValue
        {
            get { return 0; }
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        protected override byte[] OnEncode(byte[] value)
        {
            if (value == null) throw new ArgumentNullException("value");
            // Any length other than 16 bytes is rejected before encoding.
            if (value.Length != Length) throw new ArgumentException("Aes key has invalid length");

            return base.OnEncode(value);
        }
    }

    /// <summary>
    /// Альтернативный код
    /// </summary>
    public class AlternativeNo : Register<string>
    {
        #region Properties

        /// <summary>
        /// Gets the length registry data.
        /// </summary>
        public override byte Length
        {
            // Fixed 32-byte layout: byte 0 holds the UTF-8 byte count, byte 1 is unused, and the
            // text occupies bytes 2 to 31.
            get { return 32; }
            set { }
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #region Decode and Encode

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The registry data.</param>
        protected override string OnDecode(byte[] data)
        {
            // Reads data[0] bytes starting at offset 2. A count above 30 would read past the
            // 32-byte register.
            return Encoding.UTF8.GetString(data, 2, data[0]);
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException">value</exception>
        /// <exception cref="System.ArgumentException">value is too long</exception>
        protected override byte[] OnEncode(string value)
        {
            if (value == null) throw new ArgumentNullException("value");
            var bytes = Encoding.UTF8.GetBytes(value);
            // The limit counts UTF-8 bytes, not characters, so 30 bytes leaves room for only 15
            // two-byte characters.
            if (bytes.Length > 30) throw new ArgumentException("value is too long");

            // Bytes left unused after the text stay zero.
            var data = new byte[Length];
            data[0] = (byte)bytes.Length;
            Array.Copy(bytes, 0, data, 2, bytes.Length);
            return data;
        }
        #endregion
    }

    /// <summary>
    /// Архив записей 
    /// </summary>
    public class Archive : Register<ArchiveRecord[]>
    {
        private readonly byte _number;

        public Archive(byte number)
        {
            _number = number;
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get { return _number; }
        }

        /// <summary>
        /// Gets the length registry data.
        /// </summary>
        public override byte Length
        {
            // Layout: byte 0 is the record count, byte 1 is the write pointer, and five 10-byte
            // records fill a ring buffer at bytes 2 to 51.
            get { return 52; }
            set { }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        #region Decode and Encode

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The registry data.</param>
        protected override ArchiveRecord[] OnDecode(byte[] data)
        {
            int count = data[0];
            int ptr = data[1];
            var rec = new ArchiveRecord[count];

            // for read next to last...
            int cn = ((ptr < count) ? ptr - count + 1 + 5 : ptr - count + 1);
            // A count above 5 makes the modulo wrap back over slots already read.
            for (int j = 0; j < count; j++)
            {
                // The modulo 50 keeps offsets inside the five slots, as long as the start is not
                // negative.
                int index = 2 + ((cn + j) * 10) % 50;
                rec[j] = new ArchiveRecord(data.GetSubArray(index, 10));
            }
            return rec;
        }

        protected override byte[] OnEncode(ArchiveRecord[] value)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Параметры архива записей по часам
    /// </summary>
    public class ArchiveHourParameters : Register<Data.ArchiveParameters>
    {
        /// <summary>
        /// Gets the length registry data.
        /// </summary>
        public override byte Length
        {
            // Layout: byte 0 is the count, bytes 1 and 2 are a little-endian year, then month,
            // day, hour and minute. Byte 7 is not read.
            get { return 8; }
            set { }
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get { return 21; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        #region Decode and Encode

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The registry data.</param>
        protected override Data.ArchiveParameters OnDecode(byte[] data)
        {
            var count = data[0];
            var year = data[2] << 8 | data[1];
            var month = (int)data[3];
            var day = (int)data[4];
            var hour = (int)data[5];
            var minute = (int)data[6];
            // Invalid date bytes, such as a month of 0, make this DateTime constructor throw
            // ArgumentOutOfRangeException.
            var dateTime = new DateTime(year, month, day, hour, minute, 0);
            return new Data.ArchiveParameters(count, dateTime);
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        protected override byte[] OnEncode(Data.ArchiveParameters value)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

    /// <summary>
    /// Архив записей по часам.
    /// </summary>
    public class ArchiveHours : Register<Data.ArchiveHours>
    {
        private readonly byte _number;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveHours"/> class.
        /// </summary>
        /// <param name="number">The number.</param>
        public ArchiveHours(byte number)
        {
            _number = number;
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get { return _number; }
        }

        /// <summary>
        /// Gets the length registry data.
        /// </summary>
        public override byte Length
        {
            // Layout: a 16-bit value at byte 0, a little-endian year at bytes 2 and 3, then month,
            // day, hour, minute, the count and the pointer, followed by twelve 4-byte entries in a
            // ring at bytes 10 to 57.
            get { return 58; }
            set { }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        #region Decode and Encode

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The registry data.</param>
        protected override Data.ArchiveHours OnDecode(byte[] data)
        {
            // The false argument selects a byte order that differs from the little-endian year
            // read just below.
            var energy = BitConverterExtension.ToInt16(data, 0, false);
            var year = data[3] << 8 | data[2];
            var month = data[4];
            var day = data[5];
            var hour = data[6];
            var minute = data[7];
            var dataTime = new DateTime(year, month, day, hour, minute, 0);

            var count = (int)data[8];
            var ptr = (int)data[9];
            var press = new uint[count];
            // for read next to last...
            var cn = ((ptr < count) ? ptr - count + 1 + 12 : ptr - count + 1);
            for (var j = 0; j < count; j++)
            {
                // The modulo 48 keeps each read inside the 12-entry ring, as long as cn + j is not
                // negative.
                var index = 10 + ((cn + j) * 4) % 48;
                press[j] = BitConverterExtension.ToUInt32(data, index, false);
            }

            return new Data.ArchiveHours(energy, dataTime, press);
        }

        protected override byte[] OnEncode(Data.ArchiveHours value)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

    /// <summary>
    /// Архив аварий по потоку и магнитному полю
    /// </summary>
    public abstract class ArchiveOfAlarmsBase : Register<Event[]>
    {
        #region Properties

        /// <summary>
        /// Gets the length registry data.
        /// </summary>
        public override byte Length
        {
            // Layout: byte 0, byte 1, and ten 6-byte events in a ring at bytes 2 to 61.
            get { return 62; }
            set { }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        #endregion

        #region Decode and Encode

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The registry data.</param>
        protected override Event[] OnDecode(byte[] data)
        {
            const int LEN = 6;

            int count = data[0];
            int ptr = data[1];
            // for read next to last...
            var recs = new Event[ptr];
            // Oldest-first start with a correction of 10, which matches the ten slots. For
            // example, count 2 and ptr 4 give a start of 9, which reads slots 9, 0, 1 and 2.
            int cn = ((count < ptr) ? count - ptr + 1 + 10 : count - ptr + 1);
            for (int j = 0; j < ptr; j++)
            {
                // The modulo 60 keeps each read inside the ten 6-byte slots.
                int index = 2 + ((cn + j) * LEN) % 60;
                recs[j] = new Event(data.GetSubArray(index, LEN));
            }
            return recs;
        }

        protected override byte[] OnEncode(Event[] value)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Архив аварий по потоку
    /// </summary>
    public class ArchiveOfFlowAlarms : ArchiveOfAlarmsBase
    {
        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get { return 5; }
        }
    }

    /// <summary>
    /// Архив аварий по магнитному полю
    /// </summary>
    public class ArchiveOfMagneticAlarms : ArchiveOfAlarmsBase
    {
        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get { return 6; }
        }
    }

    /// <summary>
    /// Параметры архива записей
    /// </summary>
    public class ArchiveParameters : Register<Data.ArchiveParameters>
    {
        private readonly byte _number;

        public override byte Length
        {
            // Layout: byte 0 is the count, byte 1 is not read, bytes 2 and 3 are a little-endian
            // year, then month and day.
            get { return 6; }
            set { }
        }

        public ArchiveParameters(byte number)
        {
            _number = number;
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get { return _number; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            // Reported as writable, but OnEncode always throws NotSupportedException.
            get { return false; }
        }

        #region Decode and Encode

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The registry data.</param>
        protected override Data.ArchiveParameters OnDecode(byte[] data)
        {
            var count = data[0];
            var year = data[3] << 8 | data[2];
            var month = (int)data[4];
            var day = (int)data[5];
            var dateTime = new DateTime(year, month, day);
            return new Data.ArchiveParameters(count, dateTime);
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        protected override byte[] OnEncode(Data.ArchiveParameters value)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

    /// <summary>
    /// Состояние модуля асинхронного режима
    /// </summary>
    public class AsyncStatus : Register<Data.AsyncStatus>
    {
        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get { return 0x1A; }
        }

        /// <summary>
        /// Gets the length registry data.
        /// </summary>
        public override byte Length
        {
            get { return 2; }
            set { }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        #region Decode and Encode

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The registry data.</param>
        protected override Data.AsyncStatus OnDecode(byte[] data)
        {
            // Bits 0 to 5 of the first byte become flags. The second byte is not read.
            return new Data.AsyncStatus()
            {
                GeneralPermanent = IsBitSet(data[0], 0),
                GeneralWindow = IsBitSet(data[0], 1),
                GeneralWindowOn = IsBitSet(data[0], 2),
                ExtendedWindow = IsBitSet(data[0], 3),
                ExtendedWindowOn = IsBitSet(data[0], 4),
                TestOn = IsBitSet(data[0], 5)
            };
        }

        private bool IsBitSet(byte value, int bitNumber)
        {
            return ((value & (1 << bitNumber)) != 0);
        }
        #endregion

        protected override byte[] OnEncode(Data.AsyncStatus value)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Параметры базового режима асинхронной передачи.
    /// </summary>
    public class BasicAsynchronousMode : Register<Data.BasicAsynchronousMode>
    {
        public Data.BasicAsynchronousMode MinValue
        {
            // Lower limits checked by OnEncode, in the order Ak, Ad, StHour, SpHour.
            get { return new Data.BasicAsynchronousMode(0, 1, 0, 0); }
        }

        public Data.BasicAsynchronousMode MaxValue
        {
            // Upper limits in the same order. Ad tops out at 999, so it needs the 16-bit field.
            get { return new Data.BasicAsynchronousMode(99, 999, 23, 23); }
        }

        /// <summary>
        /// Gets the length registry data.
        /// </summary>
        public override byte Length
        {
            get { return 6; }
            set { }
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get { return 4; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        #region Decode and Encode
        protected override Data.BasicAsynchronousMode OnDecode(byte[] data)
        {
            // Layout: Ak in bytes 0 and 1, Ad in bytes 2 and 3, both 16-bit with the false byte
            // order, then the start hour and the stop hour.
            ushort ak = BitConverterExtension.ToUInt16(data, 0, false);
            ushort ad = BitConverterExtension.ToUInt16(data, 2, false);
            byte stHour = data[4];
            byte spHour = data[5];
            return new Data.BasicAsynchronousMode(ak, ad, stHour, spHour);
        }

        protected override byte[] OnEncode(Data.BasicAsynchronousMode value)
        {
            // Every field is checked before any byte is written, so an out-of-range value produces
            // no output.
            if (value == null) throw new ArgumentNullException("value");
            if ((value.Ak > MaxValue.Ak) || (value.Ak < MinValue.Ak)) throw new ArgumentException(string.Format("Ak is out of range <{0}, {1}>", MinValue.Ak, MaxValue.Ak));
            if ((value.Ad > MaxValue.Ad) || (value.Ad < MinValue.Ad)) throw new ArgumentException(string.Format("Ad is out of range <{0}, {1}>", MinValue.Ad, MaxValue.Ad));
            if ((value.SpHour > MaxValue.SpHour) || (value.SpHour < MinValue.SpHour)) throw new ArgumentException(string.Format("SpHour is out of range <{0}, {1}>", MinValue.SpHour, MaxValue.SpHour));
            if ((value.StHour > MaxValue.StHour) || (value.StHour < MinValue.StHour)) throw new ArgumentException(string.Format("StHour is out of range <{0}, {1}>", MinValue.StHour, MaxValue.StHour));

            var data = new byte[Length];
            BitConverterExtension.GetBytes(value.Ak, false, data, 0);
            BitConverterExtension.GetBytes(value.Ad, false, data, 2);
            // The start hour comes before the stop hour, mirroring the order OnDecode reads them.
            data[4] = value.StHour;
            data[5] = value.SpHour;
            return data;
        }

        #endregion
    }
}
