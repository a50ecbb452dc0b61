/*
 * Parses each data row of an AES key CSV into an AesModel and appends it to the shared AesKeys
 * list in Settings.Objects. The expected columns are device model, radio number and hex key. Every
 * check reports through AddErrorLine, which records the row and then throws, so the first failed
 * check ends the row and nothing is added for it. A row whose device type and radio number match a
 * key already collected is rejected, and the earlier entry is stored in Duplicates and also
 * written to ErrorLines.
 */
using Apt.Utils.Conversion;
using AT.Models.Devices;
using Types = AT.Models.Devices.Types;
using Torroza.Assets.Languages;
using Torroza.Import.Aes;
using Torroza.Import.Classes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Import.Tasks.AesTasks
{
	public class AesImportTask : CsvTaskViewModel
	{
		/// <summary>
		/// Report lines shaped row;columns...;message. For example, row 5 with ULTRIMIS, 123 and
		/// 00AA becomes "5;ULTRIMIS;123;00AA;" followed by the message.
		/// </summary>
		public readonly List<string> ErrorLines = new List<string>();

		public readonly List<AesModel> Duplicates = new List<AesModel>();
		
		public AesImportTask(ISettings settings)
			: base(settings)
		{
		}

		public override string TaskShortName => "AesImportTask";

		protected override void AddLine(int rowNumber, string[] c)
		{
			// Runs before the header skip, so a header row with fewer than three columns is also
			// rejected.
			if (c.Length < 3)
			{
				AddErrorLine(rowNumber, c, LanguageManager.Current.GetString("IncorrectNumberOfColumns"));
			}
			if (rowNumber == 1)
			{
				return;
			}

			if (string.IsNullOrWhiteSpace(c[0]))
			{
				var error = LanguageManager.Current.GetString("NoDeviceTypeWarning");
				AddErrorLine(rowNumber, c, error);
			}

			var deviceType = default(AT.Models.Devices.Types);
			try
			{
				// Any model that begins with APT-ELF-2, in any letter case, maps to AptElf21
				// whatever follows. Other names are matched upper-cased, and both APT-WMBUS-NA-01
				// and APT-WMBUS-NA-1 give the same type.
				string deviceModel = c[0];

				//specialny przypadek
				if(deviceModel.ToLower().StartsWith("APT-ELF-2".ToLower()))
				{
					deviceType = Types.AptElf21;
				}
				else
				{
					switch (deviceModel.ToUpper())
					{
						case "ULTRIMIS":
							deviceType = Types.Ultrimis;
							break;
						case "APT-WMBUS-NA-01":
							deviceType = Types.AptWmbusNa1;
							break;

						case "APT-WMBUS-NA-1":
							deviceType = Types.AptWmbusNa1;
							break;

						case "E-ITN 30.6":
							deviceType = Types.Eitn306;
							break;
						default:
							deviceType = AT.Models.Devices.DeviceTypeNameEncoder.GetDeviceType(deviceModel);
							break;
					}
				}
			}
			catch(Exception)
				{ }

			// A conversion that throws is swallowed and leaves the default value, so that row
			// fails this check as an unknown type.
			if (deviceType == default(AT.Models.Devices.Types))
			{
				var error = LanguageManager.Current.GetString("WrongDeviceTypeWarning");
				AddErrorLine(rowNumber, c, error);
			}
			else if((deviceType == Types.AptWmbusNa1 ? 1 : deviceType == Types.AptElf21 ? 1 : deviceType == Types.AptElf21Sn ? 1 : deviceType == Types.Eitn306 ? 1 : (int)AT.Models.Devices.Helper.GetConfigurationSecurity(deviceType, 0)) != 1)
			{
				AddErrorLine(rowNumber, c,
					string.Format(LanguageManager.Current.GetString("WrongDeviceTypeWarning"), c[0]));
			}

			string aesString = c[2];
			if (string.IsNullOrWhiteSpace(aesString))
			{
				var error = LanguageManager.Current.GetString("IncorrectAes");
				AddErrorLine(rowNumber, c, error);
			}

			byte[] buffer = null;
			try
			{
				buffer = HexConverter.GetBytes(aesString);
				// Only keys of 16 or 14 bytes are accepted, so the hex text must decode to one of
				// those lengths.
				if (buffer.Length != 16 && buffer.Length != 14)
				{
					var error = LanguageManager.Current.GetString("IncorrectAes");
					AddErrorLine(rowNumber, c, error);
				}
			}
			catch (Exception ex) when (!(ex is MigrateException))
			{
				AddErrorLine(rowNumber, c, LanguageManager.Current.GetString("IncorrectAes"));
			}

			if (string.IsNullOrWhiteSpace(c[1]))
			{
				var error = LanguageManager.Current.GetString("NoSerialNumberWarning");
				AddErrorLine(rowNumber, c, error);
			}

			int radioNumber;
			if (!int.TryParse(c[1], out radioNumber))
			{
				var error = LanguageManager.Current.GetString("NoSerialNumberWarning");
				AddErrorLine(rowNumber, c, error);
			}
			
			// Compares against keys gathered from earlier rows, matching on both device type and
			// radio number.
			var result = ((Aes.Objects)Settings.Objects).AesKeys.FirstOrDefault(a => a.DeviceType == deviceType
					&& a.RadioNumber == radioNumber);

			if (result != null)
			{
				Duplicates.Add(result);
				ErrorLines.Add($"{result.RowNumber};{string.Join(";", new List<string>() { DeviceTypeNameEncoder.GetName(result.DeviceType), result.RadioNumber.ToString(), BitConverter.ToString(result.AesKey) })};{LanguageManager.Current.GetString("MessageValidationDeviceAlreadyExist")}");
				AddErrorLine(rowNumber, c, LanguageManager.Current.GetString("MessageValidationDeviceAlreadyExist"));
			}

			var aesModel = new AesModel()
			{
				DeviceType = deviceType,
				RadioNumber = radioNumber,
				AesKey = buffer,
				RowNumber = rowNumber
			};

			((Aes.Objects)Settings.Objects).AesKeys.Add(aesModel);
		}

		/// <summary>
		/// Always throws after recording the line, so the calling check never continues past it.
		/// </summary>
		private void AddErrorLine(int rowNumber, string[] c, string error)
		{
			ErrorLines.Add($"{rowNumber};{string.Join(";", c)};{error}");
			throw new MigrateException(rowNumber, error);
		}
	}
}
