using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    #region KonverterV1Commands

    /// <summary>
    /// Command: "#settime". Sets the time on Slave.
    /// </summary>
    internal class Konv1CmdSetTime : CommandDataRequest
    {
        /// <summary>
        /// Gets the hub time.
        /// </summary>
        public DateTime HubTime { get; private set; }

        /// <summary>
        /// Initializes a new instance of the Konv1CmdSetTime class.
        /// </summary>
        public Konv1CmdSetTime() {}

        /// <summary>
        /// Initializes a new instance of the Konv1CmdSetTime class.
        /// </summary>
        public Konv1CmdSetTime(DateTime timeToSet)
        {
            HubTime = timeToSet;
        }

        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#settime"; }
        }

        /// <summary>
        /// On decode data.
        /// </summary>
        /// <param name="encodedData"> The encoded data. </param>
        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            // The argument is split on colons, so "12:30:05" gives three parts; fewer than three
            // is rejected outright.
            var args = encodedData.Split(':');
            if (args.Length < 3)
            {
                throw new ArgumentOutOfRangeException("encodedData");
            }

            int hour;
            int min;
            int sec;
            // More than three parts passes the length check but leaves HubTime unchanged, as does
            // any part that fails to parse.
            if (args.Length == 3)
            {
                if (int.TryParse(args[0], out hour) && int.TryParse(args[1], out min) && int.TryParse(args[2], out sec))
                {
                    // Only the time of day is kept; the date part is set to 1 January of year 1.
                    HubTime = new DateTime(1, 1, 1, hour, min, sec);
                }
            }
        }

        protected override string OnStringEncode()
        {
            // The 24-hour format keeps two digits per field, e.g. 09:05:07, matching what OnDecode
            // splits on.
            return HubTime.ToString("HH:mm:ss");
        }
    }

    /// <summary>
    /// Command: "#addaddress". Adds a device address.
    /// </summary>
    public class Konv1CmdAddAddress : CommandDataRequest
    {
        /// <summary>
        /// Gets or sets the device addresses.
        /// </summary>
        public List<DeviceAddress> DeviceAddresses { get; set; }

        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#addaddress"; }
        }

        /// <summary>
        /// Initializes a new instance of the Konv1CmdAddAddress class.
        /// </summary>
        public Konv1CmdAddAddress(List<DeviceAddress> deviceAddresses)
        {
            if (deviceAddresses == null)
                throw new ArgumentNullException("deviceAddresses");

            DeviceAddresses = deviceAddresses;
        }

        /// <summary>
        /// Initializes a new instance of the Konv1CmdAddAddress class.
        /// </summary>
        public Konv1CmdAddAddress()
        {
        }

        /// <summary>
        /// On decode data.
        /// </summary>
        /// <param name="encodedData"> Device address with manufacturer code, ex 61222022;SLB;02 </param>
        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            // Spaces are stripped first so that the ", " separator written by OnStringEncode
            // splits cleanly on the comma.
            encodedData = encodedData.Replace(" ", "");
            var addresses = encodedData.Split(',');

            DeviceAddresses = new List<DeviceAddress>(addresses.Length);
            foreach (var address in addresses)
            {
                var adr = address.Split(';');
                // A bare number becomes an address without manufacturer fields; otherwise exactly
                // three ';' parts are expected, e.g. 61222022;SLB;02.
                if (adr.Length == 1)
                {
                    // The decimal digits are converted to BCD form, and int.Parse throws on an
                    // empty or non-numeric part.
                    DeviceAddresses.Add(new DeviceAddress(BitConverterExtension.IntToBCDInt(int.Parse(adr[0]))));
                }
                else
                {
                    DeviceAddresses.Add(new DeviceAddress(
                        BitConverterExtension.IntToBCDInt(int.Parse(adr[0])),
                        adr[1],
                        int.Parse(adr[2])));
                }
            }
        }

        /// <summary>
        /// On encode data.
        /// </summary>
        /// <returns></returns>
        protected override string OnStringEncode()
        {
            var sb = new StringBuilder();
            // Entries are joined with ", " and no separator follows the last one; an empty list
            // encodes to an empty string.
            for (int i = 0; i < DeviceAddresses.Count; i++)
            {
                sb.Append(DeviceAddresses[i].FinalStringForm());
                if (i != DeviceAddresses.Count - 1)
                    sb.Append(", ");
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Command: "#addresslist". Gets list of addresses.
    /// </summary>
    public class Konv1CmdAddressList : CommandDataRequest
    {
        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#addresslist"; }
        }
    }

    /// <summary>
    /// Command: "#clearaddresses". Deletes the address list.
    /// </summary>
    public class Konv1CmdClearAddresses : CommandDataRequest
    {
        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#clearaddresses"; }
        }
    }

    /// <summary>
    /// Command: "#clearram". Deletes all results from Konv. memory.
    /// </summary>
    public class Konv1CmdClearRam : CommandDataRequest
    {
        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#clearram"; }
        }
    }

    /// <summary>
    /// Command: "#countaddresses". Return number of the addresses.
    /// </summary>
    public class Konv1CmdCountAddress : CommandDataRequest
    {
        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#countaddresses"; }
        }
    }

    /// <summary>
    /// Command: "#date". Return the date on the slave.
    /// </summary>
    public class Konv1CmdDate : CommandDataRequest
    {
        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#date"; }
        }
    }

    /// <summary>
    /// Command: "#readentry". Reads data from earlier saved entry.
    /// </summary>
    public class Konv1CmdReadEntryNr : CommandDataRequest
    {
        private int _entryNumber;

        /// <summary>
        /// Gets or sets the entry number.
        /// </summary>
        public int EntryNumber
        {
            get { return _entryNumber; }
            private set
            {
                // Entry numbers outside 0 to 1664 are refused, both when constructing and when
                // decoding.
                if (value < 0 || value > 1664)
                {
                    throw new ArgumentOutOfRangeException("entryNumber");
                }
                _entryNumber = value;
            }
        }

        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#readentry"; }
        }

        /// <summary>
        /// Initializes a new instance of the Konv1CmdReadEntryNr class.
        /// </summary>
        public Konv1CmdReadEntryNr(int entryNumber)
        {
            EntryNumber = entryNumber;
        }

        /// <summary>
        /// Initializes a new instance of the Konv1CmdReadEntryNr class.
        /// </summary>
        public Konv1CmdReadEntryNr()
        {
        }

        /// <summary>
        /// On decode data.
        /// </summary>
        protected override void OnDecode(string encodedData)
        {
            // A null or non-numeric argument throws from int.Parse before the range check runs.
            EntryNumber = int.Parse(encodedData);
        }

        protected override string OnStringEncode()
        {
            return string.Format("{0}", EntryNumber);
        }
    }

    /// <summary>
    /// Command: "#setdate". Sets the date on Slave.
    /// </summary>
    public class Konv1CmdSetDate : CommandDataRequest
    {
        /// <summary>
        /// Gets or sets the hub date.
        /// </summary>
        public DateTime HubDate { get; set; }

        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#setdate"; }
        }

        /// <summary>
        /// Initializes a new instance of the Konv1CmdSetDate class.
        /// </summary>
        public Konv1CmdSetDate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Konv1CmdSetDate class.
        /// </summary>
        public Konv1CmdSetDate(DateTime dateToSet)
        {
            // The time of day is dropped so that only the calendar date is sent.
            HubDate = dateToSet.Date;
        }

        /// <summary>
        /// On decode data.
        /// </summary>
        /// <param name="encodedData"> The encoded data. </param>
        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            // The expected order is year-month-day; fewer than three parts throws
            // IndexOutOfRangeException.
            var arg = encodedData.Split('-');//eg. 2014-04-02
            HubDate = new DateTime(int.Parse(arg[0]), int.Parse(arg[1]), int.Parse(arg[2]));
        }

        protected override string OnStringEncode()
        {
            // Month and day are zero-padded, e.g. 2014-04-02, which is the same form OnDecode
            // reads back.
            return string.Format("{0}-{1,0:00}-{2,0:00}", HubDate.Year, HubDate.Month, HubDate.Day);
        }
    }

    /// <summary>
    /// Command: "#test". To test communication with Slave.
    /// </summary>
    public class Konv1CmdTest : CommandDataRequest
    {
        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#test"; }
        }
    }

    /// <summary>
    /// Command: "#time". Returns hub time.
    /// </summary>
    public class Konv1CmdTime : CommandDataRequest
    {
        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override string Code
        {
            get { return "#time"; }
        }
    }
    #endregion
}
