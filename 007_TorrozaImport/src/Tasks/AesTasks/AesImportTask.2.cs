/*
 * Imports AES keys from CSV rows of device type, radio number and hex key into
 * Settings.Objects.AesKeys. AddLine runs its checks in order and reports each problem through
 * AddErrorLine, which records the row in ErrorLines and then throws MigrateException. The first
 * failed check therefore ends the row, and nothing is added for it. Row 1 is treated as a header
 * and skipped when its first cell is blank or names no known device type.
 */
using Torroza.Assets.Languages;
using Torroza.Import.Classes;
using Torroza.Import.Aes;
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Conversion;
using AT.Models.Devices;

namespace Torroza.Import.Tasks.AesTasks
{
    /// <summary>
    /// Zadanie importuje klucze AES z pliku CSV.
    /// </summary>
    public class AesImportTask : CsvTaskViewModel
    {
        /// <summary>
        /// Each entry is the row number, the row's cells and the message, joined by semicolons.
        /// </summary>
        public List<string> ErrorLines = new List<string>();
        /// <summary>
        /// Keys already collected that a later row repeated with the same device type and radio
        /// number.
        /// </summary>
        public List<AesModel> Duplicates = new List<AesModel>();

        public AesImportTask(ISettings settings) : base(settings)
        {

        }

        public override string TaskShortName => nameof(AesImportTask);

        protected override void AddLine(int rowNumber,params string[] c)
        {
            // Because AddErrorLine throws, a row with fewer than three cells never reaches the
            // c[2] access below.
            if (c.Count() < 3)
            {
                AddErrorLine(rowNumber, c, LanguageManager.Current.GetString("IncorrectNumberOfColumns"));
            }
            //sprawdzenie czy dodawany wiersz posiada wymagane dane
            if (String.IsNullOrWhiteSpace(c[0]))
            {
                if (rowNumber == 1)
                    return;
                string message = LanguageManager.Current.GetString("NoDeviceTypeWarning");
                AddErrorLine(rowNumber, c, message);
            }

            // Zero means unresolved. An exception from the encoder is swallowed and leaves zero,
            // so unknown names fail the check below.
            Types deviceType = 0;
            try
            {
                var deviceTypeText = c[0];
                // Matching is case-insensitive through ToUpper. For example, "Apt-Wmbus-Na-1" maps
                // to AptNa01, and any other name goes to DeviceTypeNameEncoder.
                if (deviceTypeText.ToUpper() == "ULTRIMIS")
                {
                    deviceType = Types.Ultrimis;
                }
                else if (deviceTypeText.ToUpper() == "APT-WMBUS-NA-01" || deviceTypeText.ToUpper() == "APT-WMBUS-NA-1")
                {
                    deviceType = Types.AptNa01;
                }
                else if (deviceTypeText.ToUpper() == "INVONICH")
                {
                    deviceType = Types.Invonich;
                }
                else
                {
                    deviceType = DeviceTypeNameEncoder.GetDeviceType(deviceTypeText);
                }
            }
            catch (Exception) { }

            if (deviceType == 0)
            {
                if (rowNumber == 1)
                    return;
                string message = LanguageManager.Current.GetString("WrongDeviceTypeWarning");

                AddErrorLine(rowNumber, c, message);
            }
            else if ((deviceType == Types.Cytec ? (byte)1 : Helper.GetConfigurationSecurity(deviceType, 0)) != 1)
            {
                // The type resolved, but its configuration security is not 1. Cytec is fixed at 1,
                // and other types are read from Helper.GetConfigurationSecurity.
                AddErrorLine(rowNumber, c,
                    String.Format(LanguageManager.Current.GetString("WrongDeviceTypeWarning"),
                        c[0]));
            }

            string inputAes = c[2];

            if (String.IsNullOrWhiteSpace(inputAes))
            {
                string message = LanguageManager.Current.GetString("IncorrectAes");
                AddErrorLine(rowNumber, c, message);
            }

            byte[] aesKey = null;
            try
            {
                // The decoded key must be 16 or 14 bytes long. Any other decoding exception
                // becomes an IncorrectAes error.
                aesKey = HexConverter.GetBytes(inputAes);
                if (aesKey.Length != 16 && aesKey.Length != 14)
                {
                    string message = LanguageManager.Current.GetString("IncorrectAes");
                    AddErrorLine(rowNumber, c, message);
                }
            }
            catch (MigrateException)
            {
                // Rethrowing keeps the MigrateException from AddErrorLine from being caught below
                // and logged a second time.
                throw;
            }
            catch (Exception)
            {
                AddErrorLine(rowNumber, c,
                    LanguageManager.Current.GetString("IncorrectAes"));
            }

            if (String.IsNullOrWhiteSpace(c[1]))
            {
                string message = LanguageManager.Current.GetString("NoSerialNumberWarning");
                AddErrorLine(rowNumber, c, message);
            }
            int radioNumber;
            if (!int.TryParse(c[1], out radioNumber))
            {
                string message = LanguageManager.Current.GetString("NoSerialNumberWarning");
                AddErrorLine(rowNumber, c, message);
            }

            // The lookup includes keys added by earlier rows of this file, so repeating a type and
            // radio number within one file counts as a duplicate.
            var inputModel =
                Settings.Objects.AesKeys.FirstOrDefault(a => a.DeviceType == deviceType && a.RadioNumber == radioNumber);
            if (inputModel != null)
            {
                Duplicates.Add(inputModel);
                // The earlier row is logged first, rebuilt from the stored model with its key as
                // hyphen-separated hex, and then the current row is rejected.
                ErrorLines.Add(inputModel.RowNumber + ";" + string.Join(";", new List<string>
                {
                    DeviceTypeNameEncoder.GetName(inputModel.DeviceType),
                    inputModel.RadioNumber.ToString(),
                    BitConverter.ToString(inputModel.AesKey)
                }) + ";" + LanguageManager.Current.GetString("MessageValidationDeviceAlreadyExist"));
                AddErrorLine(rowNumber, c, LanguageManager.Current.GetString("MessageValidationDeviceAlreadyExist"));
            }

            var newModel = new AesModel
            {
                DeviceType = deviceType,
                RadioNumber = radioNumber,
                AesKey = aesKey,
                RowNumber = rowNumber
            };

            Settings.Objects.AesKeys.Add(newModel);
        }

        private void AddErrorLine(int rowNumber, string[] c, string error)
        {
            ErrorLines.Add(rowNumber + ";" + string.Join(";", c) + ";" + error);
            // Throwing here is what stops the row after any failed check in AddLine.
            throw new MigrateException(rowNumber, error);
        }
    }
}
