/*
 * Identifies an NFC-V tag and writes what it finds into the caller's DeviceData: UID, technology,
 * manufacturer, product name and whether addresses are one or two bytes. Run sends a fixed
 * three-byte frame through the base class and hands the reply to OnCompleted. OnCompleted reads
 * the UID and the two bytes that follow it inside the reply, makes a first guess at the addressing
 * mode, and then confirms it by sending the 0x2B request with one flags constant or the other
 * until a reply has status 0. That reply becomes Run's result. DecodeGetSystemInfoResponse parses
 * such a reply into DSFID, AFI, memory size, block size and IC reference, and reads the addressing
 * flag and technology string that OnCompleted left in DeviceData.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public class SendGetSystemInfoCommandCustom : CommandTaskBase
    {
        /// <summary>
        /// This is the same object the caller passed in. Results of Run and
        /// DecodeGetSystemInfoResponse are written into it rather than returned, and readonly fixes
        /// only the reference, not the object's contents.
        /// </summary>
        public readonly DeviceData DeviceData;

        /// <summary>
        /// Rejects a null device, then resets the addressing flag, technology and manufacturer so
        /// an earlier detection on the same DeviceData is not read as a new result. UID and product
        /// name keep their old values until OnCompleted or DecodeGetSystemInfoResponse writes them.
        /// </summary>
        public SendGetSystemInfoCommandCustom(INfcVDataSource dataSource, ref DeviceData device) : base(dataSource)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // Only the reference is stored, so every later Set call changes the caller's object
            // directly.
            DeviceData = device;
            DeviceData.SetBasedOnTwoBytesAddress(false);
            DeviceData.SetTechno("");
            DeviceData.SetManufacturer("");
        }

        /// <summary>
        /// Returns the same three bytes whatever the argument is; SendInventoryCommand builds an
        /// identical frame.
        /// </summary>
        public override byte[] GetCommandFrame(byte[] dataToWrite)
        {
            return new byte[] { 0x26, 0x01, 0x00 };
        }

        /// <summary>
        /// The base result goes through OnCompleted here, and OnCompleted's value is what Run
        /// returns. After the first reply, that value can be a later reply from the addressing
        /// probe, null, the 0xAA sentinel, or a reply with a nonzero status.
        /// </summary>
        public override byte[] Run()
        {
            byte[] retVal = base.Run();
            return OnCompleted(retVal);
        }

        /// <summary>
        /// Interprets the first reply, then probes the tag. Returns null for a null first reply and
        /// the first status-0 probe reply on success. Otherwise it returns the last probe outcome.
        /// Exceptions.TagAwayException raised while probing reaches the caller; any other exception
        /// only counts as a failed try.
        /// </summary>
        protected override byte[] OnCompleted(byte[] response)
        {
            // Clearing the current tag first means a null reply leaves DeviceData with no tag, not
            // the tag from an earlier run.
            DeviceData.SetCurrentTag(null);

            if (response == null)
            {
                return null;
            }

            // MyTag becomes the current tag for any non-null reply, even one that later fails the
            // technology test.
            DeviceData.SetCurrentTag(MyTag);

            // found picks the probe strategy below. When true, the addressing flag guessed during
            // identification is tried first. When false, two-byte and then one-byte addressing are
            // tried in turn.
            bool found;

            // Check if techno compatible
            if (response.Length >= 10 && response[9] == 0xE0)
            {
                // The length test makes sure index 9 exists before it is read. Byte 9 is the top
                // UID byte, the same byte DecodeGetSystemInfoResponse checks as id[0]. A reply
                // shorter than 10 bytes goes to the else branch and writes no UID.
                DeviceData.SetTechno("ISO 15693");

                // The reply holds the UID least significant byte first at indices 2 to 9. The loop
                // reverses it so the string is built with the most significant byte first.
                string uid = "";
                byte[] id = new byte[8];
                for (int i = 1; i <= 8; i++)
                {
                    // For i = 1 this reads response[9] into id[0]; for i = 8 it reads response[2]
                    // into id[7].
                    id[i - 1] = response[10 - i];
                    uid += Helper.ConvertHexByteToString(id[i - 1]);
                }

                // The UID is written only on this path; a reply without the 0xE0 byte keeps
                // whatever UID DeviceData already held.
                DeviceData.SetUid(uid);

                // response[8] is the second UID byte from the top. The value 0x02 leads to the
                // branch that also reads response[7] as a product code. Every other value goes to
                // the switch, which sets only the manufacturer and never a product name.
                if (response[8] == 0x02)
                {
                    DeviceData.SetManufacturer("STMicroelectronics");

                    // Each product matches four consecutive values of response[7], for example 44
                    // to 47 for M24LR64. The addressing flag set in each branch is only a first
                    // guess that the probe below confirms or changes. Values in the gaps between
                    // ranges, such as 24 to 31, fall through to the final else.
                    if ((response[7] >= 4) && (response[7] <= 7))
                    {
                        DeviceData.SetProductName("LRI512");
                        DeviceData.SetBasedOnTwoBytesAddress(false);
                        found = true;
                    }
                    else if ((response[7] >= 20) && (response[7] <= 23))
                    {
                        DeviceData.SetProductName("LRI64");
                        DeviceData.SetBasedOnTwoBytesAddress(false);
                        found = true;
                    }
                    else if ((response[7] >= 32) && (response[7] <= 35))
                    {
                        DeviceData.SetProductName("LRI2K");
                        DeviceData.SetBasedOnTwoBytesAddress(false);
                        found = true;
                    }
                    else if ((response[7] >= 40) && (response[7] <= 43))
                    {
                        DeviceData.SetProductName("LRIS2K");
                        DeviceData.SetBasedOnTwoBytesAddress(false);
                        found = true;
                    }
                    else if ((response[7] >= 44) && (response[7] <= 47))
                    {
                        // Worked example: response[7] = 45 lands here, so found is true and the
                        // first probe uses the two-byte flags constant.
                        DeviceData.SetProductName("M24LR64");
                        DeviceData.SetBasedOnTwoBytesAddress(true);
                        found = true;
                    }
                    else if ((response[7] >= 64) && (response[7] <= 67))
                    {
                        DeviceData.SetProductName("LRI1K");
                        DeviceData.SetBasedOnTwoBytesAddress(false);
                        found = true;
                    }
                    else if ((response[7] >= 68) && (response[7] <= 71))
                    {
                        DeviceData.SetProductName("LRIS64K");
                        DeviceData.SetBasedOnTwoBytesAddress(true);
                        found = true;
                    }
                    else if ((response[7] >= 72) && (response[7] <= 75))
                    {
                        DeviceData.SetProductName("M24LR01E");
                        DeviceData.SetBasedOnTwoBytesAddress(false);
                        found = true;
                    }
                    else if ((response[7] >= 76) && (response[7] <= 79))
                    {
                        DeviceData.SetProductName("M24LR16E");
                        DeviceData.SetBasedOnTwoBytesAddress(true);
                        found = true;
                    }
                    else if ((response[7] >= 80) && (response[7] <= 83))
                    {
                        DeviceData.SetProductName("M24LR02E");
                        DeviceData.SetBasedOnTwoBytesAddress(false);
                        found = true;
                    }
                    else if ((response[7] >= 84) && (response[7] <= 87))
                    {
                        DeviceData.SetProductName("M24LR32E");
                        DeviceData.SetBasedOnTwoBytesAddress(true);
                        found = true;
                    }
                    else if ((response[7] >= 88) && (response[7] <= 91))
                    {
                        DeviceData.SetProductName("M24LR04E");
                        DeviceData.SetBasedOnTwoBytesAddress(false);
                        found = true;
                    }
                    else if ((response[7] >= 92) && (response[7] <= 95))
                    {
                        DeviceData.SetProductName("M24LR64E");
                        DeviceData.SetBasedOnTwoBytesAddress(true);
                        found = true;
                    }
                    else if ((response[7] >= 96) && (response[7] <= 99))
                    {
                        DeviceData.SetProductName("M24LR08E");
                        DeviceData.SetBasedOnTwoBytesAddress(false);
                        found = true;
                    }
                    else if ((response[7] >= 100) && (response[7] <= 103))
                    {
                        DeviceData.SetProductName("M24LR128E");
                        DeviceData.SetBasedOnTwoBytesAddress(true);
                        found = true;
                    }
                    else if ((response[7] >= 108) && (response[7] <= 111))
                    {
                        DeviceData.SetProductName("M24LR256E");
                        DeviceData.SetBasedOnTwoBytesAddress(true);
                        found = true;
                    }
                    else if ((response[7] >= 248) && (response[7] <= 251))
                    {
                        // Values 248 to 251 count as found with two-byte addressing, the same
                        // treatment the two-byte products above get.
                        DeviceData.SetProductName("detected product");
                        DeviceData.SetBasedOnTwoBytesAddress(true);
                        found = true;
                    }
                    else
                    {
                        // An unmatched product code sets found to false. The probe then tries both
                        // addressing modes instead of trusting this two-byte guess.
                        DeviceData.SetProductName("Unknown product");
                        DeviceData.SetBasedOnTwoBytesAddress(true);
                        found = false;
                    }
                }
                else
                    switch (response[8])
                    {
                        // Each manufacturer handled by this switch, including unmatched codes in
                        // default, gets one-byte addressing and found = true. The probe therefore
                        // starts with the one-byte flags constant.
                        case 0x01:
                            DeviceData.SetManufacturer("Motorola");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x03:
                            DeviceData.SetManufacturer("Hitachi");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x04:
                            DeviceData.SetManufacturer("NXP");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x05:
                            DeviceData.SetManufacturer("Infineon");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x06:
                            DeviceData.SetManufacturer("Cylinc");
                            DeviceData.SetBasedOnTwoBytesAddress(false);

                            found = true;
                            break;
                        case 0x07:
                            DeviceData.SetManufacturer("Texas Instruments");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x08:
                            DeviceData.SetManufacturer("Fujitsu");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x09:
                            DeviceData.SetManufacturer("Matsushita");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x0A:
                            DeviceData.SetManufacturer("NEC");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x0B:
                            DeviceData.SetManufacturer("Oki");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x0C:
                            DeviceData.SetManufacturer("Toshiba");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x0D:
                            DeviceData.SetManufacturer("Mitsubishi");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x0E:
                            DeviceData.SetManufacturer("Samsung");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x0F:
                            DeviceData.SetManufacturer("Hyundai");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        case 0x10:
                            DeviceData.SetManufacturer("LG");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                        // Unlisted manufacturer codes are still treated as found; only the
                        // manufacturer string differs.
                        default:
                            DeviceData.SetManufacturer("Unknown manufacturer");
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            found = true;
                            break;
                    }
            }
            else
            {
                // Without 0xE0 at byte 9, or with a reply under 10 bytes, no UID, techno or
                // product is written here. found = false makes the probe try both addressing
                // modes.
                found = false;
                DeviceData.SetManufacturer("Unknown techno");
            }

            // At this point can deduce basedontwobytes...
            int iNbTries = 0;
            // The one-byte 0xAA array is a sentinel that lets the probe loops start; they continue
            // while the response is null or still begins with 0xAA. iNbTries counts only
            // exceptions in the found branch, and the <= 1 test allows two of them.
            response = new byte[] { 0xAA };

            // Worked trace for found: the first try uses the guessed flag. If it throws, the flag
            // is forced to one-byte and the second try uses the one-byte constant. A second
            // exception makes iNbTries 2 and ends the loop. A reply whose status is neither 0 nor
            // 0xAA also ends the loop at once and is returned at the end.
            if (found)
            {
                while (((response == null) || (response[0] == 0xAA)) && iNbTries <= 1)
                {
                    try
                    {
                        byte[] cmd;
                        // On the first try this flag holds the guess from identification; after a
                        // caught exception it is false.
                        if (DeviceData.IsBasedOnTwoBytesAddress())
                        {
                            cmd = new byte[] { Helper.FLAGS_HIGH_DATARATE_NBSLOT1_2, 0x2B };
                        }
                        else
                        {
                            cmd = new byte[] { Helper.FLAGS_HIGH_DATARATE_NBSLOT1_0, 0x2B };
                        }
                        response = DataSource.RunCommand(cmd, 3);
                        // Status 0 is the only success. The reply is returned at once, and
                        // DeviceData keeps the flag that produced it.
                        if (response[0] == 0)
                        {
                            return response;
                        }
                    }
                    catch (Exception e)
                    {
                        // A TagAwayException is rethrown so a removed tag stops the probe instead
                        // of being retried.
                        if (e is Exceptions.TagAwayException)
                        {
                            throw;
                        }
                        // Any other failure falls back to one-byte addressing for the next try, so
                        // a wrong two-byte guess gets corrected.
                        DeviceData.SetBasedOnTwoBytesAddress(false);
                        iNbTries++;
                    }
                }
            }
            else
            {
                // Identification gave no usable guess, so the two modes are probed in order,
                // two-byte first, each with its own counter that allows two exceptions.
                int iInnerNbtries = 0;
                response = new byte[] { 0xAA };
                // Try reading as two bytes configuration
                DeviceData.SetBasedOnTwoBytesAddress(true);
                // The two-byte frame is built directly below, so the flag set just above does not
                // shape it; the flag matters to later readers of DeviceData if this loop returns
                // success.
                while (((response == null) || (response[0] == 0xAA)) && iInnerNbtries <= 1)
                {
                    try
                    {
                        var cmd2 = new byte[] { Helper.FLAGS_HIGH_DATARATE_NBSLOT1_2, 0x2B };
                        response = DataSource.RunCommand(cmd2, 3);
                        if (response[0] == 0)
                        {
                            // On success the two-byte flag is set again explicitly before the
                            // reply is returned.
                            DeviceData.SetBasedOnTwoBytesAddress(true);
                            return response;
                        }
                    }
                    catch (Exception e)
                    {
                        if (e is Exceptions.TagAwayException)
                        {
                            throw;
                        }
                        // Only exceptions advance this counter.
                        iInnerNbtries++;
                    }
                }
                // Try reading as one byte configuration
                iInnerNbtries = 0;
                // The one-byte loop runs only if the two-byte loop left the response null or at
                // the 0xAA sentinel, which happens when both two-byte attempts threw. A two-byte
                // reply with another nonzero status skips this loop and is returned as is.
                while (((response == null) || (response[0] == 0xAA)) && iInnerNbtries <= 1)
                {
                    try
                    {
                        var cmd2 = new byte[] { Helper.FLAGS_HIGH_DATARATE_NBSLOT1_0, 0x2B };
                        response = DataSource.RunCommand(cmd2, 3);
                        if (response[0] == 0)
                        {
                            // Success here switches DeviceData to one-byte addressing before
                            // returning, undoing the two-byte setting made above.
                            DeviceData.SetBasedOnTwoBytesAddress(false);
                            return response;
                        }
                    }
                    catch (Exception e)
                    {
                        if (e is Exceptions.TagAwayException)
                        {
                            throw;
                        }
                        iInnerNbtries++;
                    }
                }
                // Return the current value
                return response;
            }
            // Reached only from the found branch without a status-0 reply. The value is null, the
            // 0xAA sentinel or the last nonzero-status reply.
            return response;
        }

        /// <summary>
        /// Fills UID, techno, manufacturer, product name, the multiple-read and large-memory flags,
        /// DSFID, AFI, memory size, block size and IC reference from a reply whose first byte is a
        /// status. It returns false for a null reply and when a product that needs two-byte
        /// addressing meets a one-byte setting. It also returns false when a failed or short reply
        /// comes from a tag whose techno is not ISO 15693. The field offsets follow the addressing
        /// flag that OnCompleted settled on.
        /// </summary>
        public bool DecodeGetSystemInfoResponse(byte[] getSystemInfoResponse)
        {
            // check if response not null
            if (getSystemInfoResponse == null)
            {
                // A null reply changes nothing in DeviceData.
                return false;
            }
            // Status byte 0 means success. At least 15 bytes are needed to reach the UID, the
            // DSFID at 10, the AFI at 11 and the size and IC reference fields up to byte 14.
            if ((getSystemInfoResponse[0] == 0x00) && (getSystemInfoResponse.Length >= 15))
            {
                // Same UID reversal as in OnCompleted: id[0] comes from byte 9, id[1] from byte 8
                // and id[2] from byte 7. These three bytes drive techno, manufacturer and product
                // below.
                string uid = "";
                var id = new byte[8];
                for (int i = 1; i <= 8; i++)
                {
                    id[i - 1] = getSystemInfoResponse[10 - i];
                    uid += Helper.ConvertHexByteToString(id[i - 1]);
                }

                DeviceData.SetUid(uid);

                // The techno is taken again from the top UID byte here, overwriting the value
                // OnCompleted set.
                if (id[0] == 0xE0)
                {
                    DeviceData.SetTechno("ISO 15693");
                }
                else if (id[0] == 0xD0)
                {
                    DeviceData.SetTechno("ISO 14443");
                }
                else
                {
                    DeviceData.SetTechno("Unknown techno");
                }

                // Manufacturer lookup by id[1]. The tests run in order and the first match wins;
                // unlisted codes get the unknown-manufacturer string.
                if (id[1] == 0x02)
                {
                    DeviceData.SetManufacturer("STMicroelectronics");
                }
                else
                    if (id[1] == 0x04)
                    {
                        DeviceData.SetManufacturer("NXP");
                    }
                    else
                        if (id[1] == 0x07)
                        {
                            DeviceData.SetManufacturer("Texas Instruments");
                        }
                        else
                            if (id[1] == 0x01)
                            {
                                DeviceData.SetManufacturer("Motorola");
                            }
                            else
                                if (id[1] == 0x03)
                                {
                                    DeviceData.SetManufacturer("Hitachi");
                                }
                                else
                                    if (id[1] == 0x04)
                                    {
                                        DeviceData.SetManufacturer("NXP");
                                    }
                                    else
                                        if (id[1] == 0x05)
                                        {
                                            DeviceData.SetManufacturer("Infineon");
                                        }

                                        else
                                            if (id[1] == 0x06)
                                            {
                                                DeviceData.SetManufacturer("Cylinc");
                                            }

                                            else
                                                if (id[1] == 0x07)
                                                {
                                                    DeviceData.SetManufacturer("Texas Instruments");
                                                }
                                                else
                                                    if (id[1] == 0x08)
                                                    {
                                                        DeviceData.SetManufacturer("Fujitsu");
                                                    }

                                                    else
                                                        if (id[1] == 0x09)
                                                        {
                                                            DeviceData.SetManufacturer("Matsushita");
                                                        }

                                                        else
                                                            if (id[1] == 0x0A)
                                                            {
                                                                DeviceData.SetManufacturer("NEC");
                                                            }

                                                            else
                                                                if (id[1] == 0x0B)
                                                                {
                                                                    DeviceData.SetManufacturer("Oki");
                                                                }

                                                                else
                                                                    if (id[1] == 0x0C)
                                                                    {
                                                                        DeviceData.SetManufacturer("Toshiba");
                                                                    }

                                                                    else
                                                                        if (id[1] == 0x0D)
                                                                        {
                                                                            DeviceData.SetManufacturer("Mitsubishi");
                                                                        }

                                                                        else
                                                                            if (id[1] == 0x0E)
                                                                            {
                                                                                DeviceData.SetManufacturer("Samsung");
                                                                            }

                                                                            else
                                                                                if (id[1] == 0x0F)
                                                                                {
                                                                                    DeviceData.SetManufacturer("Hyundai");
                                                                                }

                                                                                else
                                                                                    if (id[1] == 0x10)
                                                                                    {
                                                                                        DeviceData.SetManufacturer("LG");
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        DeviceData.SetManufacturer("Unknown manufacturer");
                                                                                    }

                // Product detection and the two-layout field parsing run only for manufacturer
                // 0x02. Every other manufacturer goes to the final else, which always uses the
                // one-byte layout.
                if (id[1] == 0x02)
                {
                    // The product ranges match those in OnCompleted. Each branch also sets whether
                    // multiple-block reads are supported and whether memory exceeds 2048 bytes.
                    // These flags are independent of addressing; for example, M24LR04E sets the
                    // large-memory flag but keeps whatever addressing the probe chose.
                    if ((id[2] >= 4) && (id[2] <= 7))
                    {
                        DeviceData.SetProductName("LRI512");
                        DeviceData.SetMultipleReadSupported(false);
                        DeviceData.SetMemoryExceed2048BytesSize(false);
                    }
                    else
                        if ((id[2] >= 20) && (id[2] <= 23))
                        {
                            DeviceData.SetProductName("LRI64");
                            DeviceData.SetMultipleReadSupported(false);
                            DeviceData.SetMemoryExceed2048BytesSize(false);
                        }
                        else
                            if ((id[2] >= 32) && (id[2] <= 35))
                            {
                                DeviceData.SetProductName("LRI2K");
                                DeviceData.SetMultipleReadSupported(true);
                                DeviceData.SetMemoryExceed2048BytesSize(false);
                            }
                            else
                                if ((id[2] >= 40) && (id[2] <= 43))
                                {
                                    DeviceData.SetProductName("LRIS2K");
                                    DeviceData.SetMultipleReadSupported(false);
                                    DeviceData.SetMemoryExceed2048BytesSize(false);
                                }
                                else
                                    if ((id[2] >= 44) && (id[2] <= 47))
                                    {
                                        DeviceData.SetProductName("M24LR64");
                                        DeviceData.SetMultipleReadSupported(true);
                                        DeviceData.SetMemoryExceed2048BytesSize(true);
                                    }
                                    else
                                        if ((id[2] >= 64) && (id[2] <= 67))
                                        {
                                            DeviceData.SetProductName("LRI1K");
                                            DeviceData.SetMultipleReadSupported(true);
                                            DeviceData.SetMemoryExceed2048BytesSize(false);
                                        }
                                        else
                                            if ((id[2] >= 68) && (id[2] <= 71))
                                            {
                                                DeviceData.SetProductName("LRIS64K");
                                                DeviceData.SetMultipleReadSupported(true);
                                                DeviceData.SetMemoryExceed2048BytesSize(true);
                                            }
                                            else
                                                if ((id[2] >= 72) && (id[2] <= 75))
                                                {
                                                    DeviceData.SetProductName("M24LR01E");
                                                    DeviceData.SetMultipleReadSupported(true);
                                                    DeviceData.SetMemoryExceed2048BytesSize(false);
                                                }
                                                else
                                                    if ((id[2] >= 76) && (id[2] <= 79))
                                                    {
                                                        DeviceData.SetProductName("M24LR16E");
                                                        DeviceData.SetMultipleReadSupported(true);
                                                        DeviceData.SetMemoryExceed2048BytesSize(true);
                                                        // For these products a one-byte setting disagrees
                                                        // with the product. The method returns false before
                                                        // DSFID, AFI or any size field is written.
                                                        if (DeviceData.IsBasedOnTwoBytesAddress() == false)
                                                        {
                                                            return false;
                                                        }
                                                    }
                                                    else
                                                        if ((id[2] >= 80) && (id[2] <= 83))
                                                        {
                                                            DeviceData.SetProductName("M24LR02E");
                                                            DeviceData.SetMultipleReadSupported(true);
                                                            DeviceData.SetMemoryExceed2048BytesSize(false);
                                                        }
                                                        else
                                                            if ((id[2] >= 84) && (id[2] <= 87))
                                                            {
                                                                DeviceData.SetProductName("M24LR32E");
                                                                DeviceData.SetMultipleReadSupported(true);
                                                                DeviceData.SetMemoryExceed2048BytesSize(true);
                                                                if (DeviceData.IsBasedOnTwoBytesAddress() == false)
                                                                {
                                                                    return false;
                                                                }
                                                            }
                                                            else
                                                                if ((id[2] >= 88) && (id[2] <= 91))
                                                                {
                                                                    DeviceData.SetProductName("M24LR04E");
                                                                    DeviceData.SetMultipleReadSupported(true);
                                                                    DeviceData.SetMemoryExceed2048BytesSize(true);
                                                                }
                                                                else
                                                                    if ((id[2] >= 92) && (id[2] <= 95))
                                                                    {
                                                                        DeviceData.SetProductName("M24LR64E");
                                                                        DeviceData.SetMultipleReadSupported(true);
                                                                        DeviceData.SetMemoryExceed2048BytesSize(true);
                                                                        if (DeviceData.IsBasedOnTwoBytesAddress() == false)
                                                                        {
                                                                            return false;
                                                                        }
                                                                    }
                                                                    else
                                                                        if ((id[2] >= 96) && (id[2] <= 99))
                                                                        {
                                                                            DeviceData.SetProductName("M24LR08E");
                                                                            DeviceData.SetMultipleReadSupported(true);
                                                                            DeviceData.SetMemoryExceed2048BytesSize(true);
                                                                        }
                                                                        else
                                                                            if ((id[2] >= 100) && (id[2] <= 103))
                                                                            {
                                                                                DeviceData.SetProductName("M24LR128E");
                                                                                DeviceData.SetMultipleReadSupported(true);
                                                                                DeviceData.SetMemoryExceed2048BytesSize(true);
                                                                                if (DeviceData.IsBasedOnTwoBytesAddress() == false)
                                                                                {
                                                                                    return false;
                                                                                }
                                                                            }
                                                                            else
                                                                                if ((id[2] >= 108) && (id[2] <= 111))
                                                                                {
                                                                                    DeviceData.SetProductName("M24LR256E");
                                                                                    DeviceData.SetMultipleReadSupported(true);
                                                                                    DeviceData.SetMemoryExceed2048BytesSize(true);
                                                                                    if (DeviceData.IsBasedOnTwoBytesAddress() == false)
                                                                                    {
                                                                                        return false;
                                                                                    }
                                                                                }
                                                                                else
                                                                                    if ((id[2] >= 248) && (id[2] <= 251))
                                                                                    {
                                                                                        DeviceData.SetProductName("detected product");
                                                                                        // This range forces two-byte addressing instead of
                                                                                        // checking it, so the two-byte layout below is used
                                                                                        // whatever the probe decided.
                                                                                        DeviceData.SetBasedOnTwoBytesAddress(true);
                                                                                        DeviceData.SetMultipleReadSupported(true);
                                                                                        DeviceData.SetMemoryExceed2048BytesSize(true);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // An unmatched product code forces one-byte
                                                                                        // addressing, and with it the one-byte layout,
                                                                                        // overriding the probe.
                                                                                        DeviceData.SetProductName("Unknown product");
                                                                                        DeviceData.SetBasedOnTwoBytesAddress(false);
                                                                                        DeviceData.SetMultipleReadSupported(false);
                                                                                        DeviceData.SetMemoryExceed2048BytesSize(false);
                                                                                    }
                    //Dsfid
                    DeviceData.SetDsfid(Helper.ConvertHexByteToString(getSystemInfoResponse[10]));
                    //Afi
                    DeviceData.SetAfi(Helper.ConvertHexByteToString(getSystemInfoResponse[11]));
                    // The two-byte layout reads up to index 15, so a 15-byte reply cannot hold it.
                    // The method then returns false after DSFID and AFI have already been written.
                    if (DeviceData.IsBasedOnTwoBytesAddress() && getSystemInfoResponse.Length < 16)
                    {
                        return false;
                    }
                    if (DeviceData.IsBasedOnTwoBytesAddress())
                    {
                        // In two-byte layout the memory size spans indices 12 and 13, least
                        // significant first, so byte 13 is converted first. Example: byte 12 =
                        // 0xFF and byte 13 = 0x07 give the string for 0x07 followed by the string
                        // for 0xFF.
                        string sTemp = "";
                        sTemp += Helper.ConvertHexByteToString(getSystemInfoResponse[13]);
                        sTemp += Helper.ConvertHexByteToString(getSystemInfoResponse[12]);
                        DeviceData.SetMemorySize(sTemp);
                    }
                    else
                    {
                        //MemorySize
                        DeviceData.SetMemorySize(Helper.ConvertHexByteToString(getSystemInfoResponse[12]));
                    }

                    // Every field after memory size shifts up by one index in two-byte layout:
                    // block size is at 14 instead of 13, and IC reference is at 15 instead of 14.
                    if (DeviceData.IsBasedOnTwoBytesAddress())
                    {
                        DeviceData.SetBlockSize(Helper.ConvertHexByteToString(getSystemInfoResponse[14]));
                    }
                    else
                    {
                        DeviceData.SetBlockSize(Helper.ConvertHexByteToString(getSystemInfoResponse[13]));
                    }

                    if (DeviceData.IsBasedOnTwoBytesAddress())
                    {
                        DeviceData.SetIcReference(Helper.ConvertHexByteToString(getSystemInfoResponse[15]));
                    }
                    else
                    {
                        DeviceData.SetIcReference(Helper.ConvertHexByteToString(getSystemInfoResponse[14]));
                    }
                }
                else
                {
                    // Other manufacturers get no product detection. Because one-byte addressing is
                    // forced here, the fixed offsets 10 to 14 below are correct for this layout.
                    DeviceData.SetProductName("Unknown product");
                    DeviceData.SetBasedOnTwoBytesAddress(false);
                    DeviceData.SetMultipleReadSupported(false);
                    DeviceData.SetMemoryExceed2048BytesSize(false);

                    //Afi
                    DeviceData.SetAfi(Helper.ConvertHexByteToString(getSystemInfoResponse[11]));
                    //Dsfid
                    DeviceData.SetDsfid(Helper.ConvertHexByteToString(getSystemInfoResponse[10]));
                    //Memory_size
                    DeviceData.SetMemorySize(Helper.ConvertHexByteToString(getSystemInfoResponse[12]));
                    //Block_size
                    DeviceData.SetBlockSize(Helper.ConvertHexByteToString(getSystemInfoResponse[13]));
                    //ICReference
                    DeviceData.SetIcReference(Helper.ConvertHexByteToString(getSystemInfoResponse[14]));
                }
                // Reached only after all five fields have been written in one of the two layouts.
                return true;
            }
            // A reply with nonzero status, or one under 15 bytes, still counts as success when
            // DeviceData already holds the ISO 15693 techno. That techno is set when 0xE0 appears
            // at the top UID byte. Fixed default strings are then written instead of values read
            // from the tag.
            if (DeviceData.GetTechno() == "ISO 15693")
            {
                DeviceData.SetProductName("Unknown product");
                DeviceData.SetBasedOnTwoBytesAddress(false);
                DeviceData.SetMultipleReadSupported(false);
                DeviceData.SetMemoryExceed2048BytesSize(false);

                //Afi
                DeviceData.SetAfi("00 ");
                //Dsfid
                DeviceData.SetDsfid("00 ");
                //Memory_size
                DeviceData.SetMemorySize("3F ");
                //Block_size
                DeviceData.SetBlockSize("03 ");
                //ICReference
                DeviceData.SetIcReference("00 ");
                // The caller gets true here even though none of these fields came from the tag.
                return true;
            }
            // A failed or short reply for any other techno leaves DeviceData unchanged and reports
            // false.
            return false;
        }
    }
}
