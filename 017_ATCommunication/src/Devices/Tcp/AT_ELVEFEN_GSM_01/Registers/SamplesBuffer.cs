/*
 * Virtual register 0x1A that turns a packed sample dump into logged reads for two pulse channels.
 * OnDecode parses a header, rebuilds absolute counts from 3-byte differences, and steps timestamps
 * back by the measuring interval. It adds the reads to a dictionary kept across calls. Encoding is
 * not supported.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Communication.Registers;
using AT.Communication.Reads;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Данные предыдущих показаний датчиков, разница между которыми
    /// определена в RegistersNames.MeasuringClock.
    /// Данные отсортированны от самого нового к старому
    /// </summary>
    public class SamplesBuffer : Register<ReadData[]>
    {
        #region Overrides of RegisterBase

        /// <summary>
        /// Lives for the register's lifetime and is keyed by read date, so later decodes add to it
        /// rather than replace it.
        /// </summary>
        Dictionary<System.DateTime,ReadData> _reads;
        /// <summary>
        /// Актуально только для создания внутренних регистров.
        /// </summary>
        internal override Boolean IsVirtualRegister
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override Byte Length
        {
            // Reports zero bytes, while OnDecode reads its own layout from Data.
            get { return 0; }
            set { return; }
        }

        #endregion

        #region Overrides of Register<AT_ELVEFEN_GSM_01_Read[]>

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x1A; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return true; }
        }



        #endregion

        #region Private methods

        /// <summary>
        /// Определяет интервал в течении которого мы просили МК
        /// снимать показания.
        /// </summary>
        /// <param name="value">Интервал.</param>
        /// <returns>
        /// <see cref="TimeSpan"/>.
        /// </returns>
        public static TimeSpan ToTimespan(MeasuringClockPeriod value)
        {
            // Maps each known period to its length, so Period15Min gives 15 minutes. Any other
            // byte value throws ArgumentOutOfRangeException.
            switch (value)
            {
                case MeasuringClockPeriod.Period10Sec:
                    return TimeSpan.FromSeconds(10);
                case MeasuringClockPeriod.Period30Sec:
                    return TimeSpan.FromSeconds(30);
                case MeasuringClockPeriod.Period1Min:
                    return TimeSpan.FromMinutes(1);
                case MeasuringClockPeriod.Period2Min:
                    return TimeSpan.FromMinutes(2);
                case MeasuringClockPeriod.Period5Min:
                    return TimeSpan.FromMinutes(5);
                case MeasuringClockPeriod.Period10Min:
                    return TimeSpan.FromMinutes(10);
                case MeasuringClockPeriod.Period15Min:
                    return TimeSpan.FromMinutes(15);
                case MeasuringClockPeriod.Period20Min:
                    return TimeSpan.FromMinutes(20);
                case MeasuringClockPeriod.Period30Min:
                    return TimeSpan.FromMinutes(30);
                case MeasuringClockPeriod.Period1Hour:
                    return TimeSpan.FromHours(1);
                case MeasuringClockPeriod.Period2Hours:
                    return TimeSpan.FromHours(2);
                case MeasuringClockPeriod.Period4Hours:
                    return TimeSpan.FromHours(4);
                case MeasuringClockPeriod.Period6Hours:
                    return TimeSpan.FromHours(6);
                case MeasuringClockPeriod.Period8Hours:
                    return TimeSpan.FromHours(8);
                case MeasuringClockPeriod.Period12Hours:
                    return TimeSpan.FromHours(12);
                case MeasuringClockPeriod.Period24Hours:
                    return TimeSpan.FromHours(24);
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <inheritdoc />
        protected override ReadData[] OnDecode(Byte[] data)
        {
            // Header layout: bytes 0–1 and 2–3 are two 16-bit counters and 4–5 is the sample
            // count, all little-endian.
            var independencyPulCalcCounter = BitConverterExtension.ToUInt16(Data, 0, true);
            var independencyRadCounter = BitConverterExtension.ToUInt16(Data, 2, true);

            var samplesCount = BitConverterExtension.ToUInt16(Data, 4, true);
            // The cap of 250 limits the two difference blocks to 1500 bytes after offset 21.
            if (samplesCount > 250)
                throw new IndexOutOfRangeException(string.Format("Invalid samples count, current value: {0}.", samplesCount));
                    
            // Byte 6 is the measuring period, and BCD date/time starts at byte 7.
            var clock = (MeasuringClockPeriod) Data[6];
            var timeStampDate = Data.BcdToDateTime(7); 

            // Bytes 13–16 and 17–20 hold the newest absolute count of each channel.
            var channelPulStamp = BitConverterExtension.ToUInt32(Data, 13, true);
            var channelRadStamp = BitConverterExtension.ToUInt32(Data, 17, true);


            // Channel 1 differences start at 21, and channel 2 follows after samplesCount × 3
            // bytes. With 10 samples, channel 2 starts at 51.
            var channelPulValues = DecodeChannelSamples(channelPulStamp, Data, 21, samplesCount);
            var channelRadValues = DecodeChannelSamples(channelRadStamp, Data,21 + samplesCount * 3, samplesCount);


            //Время последнего считывания
            var date = timeStampDate;

            // Created on first decode only, so it keeps reads from earlier calls.
            if(_reads == null)
                _reads = new Dictionary<System.DateTime, ReadData>();

            //Интервал времени между измерениями
            var interval = ToTimespan(clock);
            // Each channel list holds samplesCount + 1 values, the stamp plus one per difference,
            // so the loop runs up to and including samplesCount.
            for (int i = 0; i <= samplesCount; i++)
            {
                var read = new ReadData(
                    date,
                    ReadTypes.Logged,
                    new List<ParameterBase>
                    {
                        new Numeric(Types.PulseCount, channelPulValues[i], "1.1"),
                        new Numeric(Types.PulseCount, channelRadValues[i], "2.1"),
                    }
                );
                // Steps back one interval. With 3 samples at 15 minutes and a stamp of 12:00, the
                // reads are dated 12:00, 11:45, 11:30 and 11:15.
                date -= interval;
                // A date already present keeps its first read, so decoding overlapping dumps does
                // not duplicate entries.
                if(!_reads.ContainsKey(read.ReadDate))
                    _reads.Add(read.ReadDate, read);
            }
                                                            
            // Returns every stored read, including reads from earlier decodes.
            return _reads.Values.ToArray();
        }

        /// <inheritdoc />
        protected override Byte[] OnEncode(ReadData[] value)
        {
            // The register is read-only, and any attempt to encode throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Rebuilds absolute counts from the newest stamp by subtracting successive 3-byte
        /// little-endian differences. Stamp 1000 with differences 10 and 5 gives 1000, 990 and 985.
        /// </summary>
        List<uint> DecodeChannelSamples(uint cnt, byte[] data, int index, int samplesCount)
        {
            var channelValues = new List<uint>(samplesCount);

            // End offset of this channel's block of samplesCount three-byte differences.
            var cnt2 = index + samplesCount * 3;

            channelValues.Add(cnt);

            //Делаем в обратном порядке, так как в устройстве значения хранятся
            //в обратном порядке.
            while (index < cnt2)
            {
                var diff = BitConverterExtension.ToUInt32(data, index, 3, true);
                index += 3;
                cnt = cnt - diff;
                channelValues.Add(cnt);
            }

            return channelValues;
        }
        #endregion


    }
}
