/*
 * Validates, stores and builds licence keys. A key is the UTF-8 bytes of a JSON-serialized Licence
 * encoded as Base64: GenerateLicenceKey produces it and DecodeLicence reverses it. The validity
 * checks accept a key only if it decodes and its ValidTo lies after the current local time. The
 * key is persisted through SettingsManager under the Im4Licence setting, so HasValidLicence checks
 * whatever SetLicence last saved.
 */
using Torroza.Assets.Settings;
using Torroza.Models.Models.ReadsCollectors;
using Newtonsoft.Json;
using System;
using System.Text;

namespace Torroza.Terminals.Remote.Services
{
    public class LicenceService : IIm4LicenceService
    {
        /// <summary>
        /// Returns false when no key is stored, when decoding throws because of bad Base64 or bad
        /// JSON, or when the key has expired.
        /// </summary>
        public bool HasValidLicence()
        {
            var licenceKey = GetLicence();

            if (string.IsNullOrWhiteSpace(licenceKey))
                return false;

            try
            {
                return DecodeLicence(licenceKey).ValidTo > DateTime.Now;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the same check as HasValidLicence on a key the caller supplies, and does not save
        /// it.
        /// </summary>
        public bool ValidateLicenceKey(string licenceKey)
        {
            if (string.IsNullOrWhiteSpace(licenceKey))
                return false;

            try
            {
                return DecodeLicence(licenceKey).ValidTo > DateTime.Now;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetLicence()
        {
            // The 'as string' cast yields null for a setting that is not a string, and the
            // validity checks treat null as having no licence.
            return SettingsManager.LoadSetting(Torroza.Assets.Settings.Types.Im4Licence) as string;
        }

        public bool SetLicence(string licenceKey)
        {
            SettingsManager.SaveSetting(Torroza.Assets.Settings.Types.Im4Licence, licenceKey);
            // Always reports success; a failure inside SaveSetting reaches the caller as an
            // exception instead.
            return true;
        }

        public string GenerateLicenceKey(
            string url, 
            string login, 
            string password, 
            ushort maxReadsCollectors, 
            System.DateTime validTo)
        {
            // The Dummy arrays (13, 7, 17, 5, 29 and 19 bytes) are filled with random bytes, so
            // two keys generated from identical inputs differ.
            var random = new System.Random();
            var licence = new Licence()
            {
                Dummy1 = new byte[13],
                ServerUrl = url,
                Dummy2 = new byte[7],
                Login = login,
                Dummy3 = new byte[17],
                Password = password,
                Dummy4 = new byte[5],
                MaxReadsCollectorsCount = maxReadsCollectors,
                Dummy5 = new byte[29],
                ValidTo = validTo,
                Dummy6 = new byte[19]
            };

            random.NextBytes(licence.Dummy1);
            random.NextBytes(licence.Dummy2);
            random.NextBytes(licence.Dummy3);
            random.NextBytes(licence.Dummy4);
            random.NextBytes(licence.Dummy5);
            random.NextBytes(licence.Dummy6);

            var json = JsonConvert.SerializeObject(licence, new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                Culture = System.Globalization.CultureInfo.InvariantCulture,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects
            });

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        public Licence DecodeLicence(string licenceKey)
        {
            var bytes = Convert.FromBase64String(licenceKey);
            return JsonConvert.DeserializeObject<Licence>(Encoding.UTF8.GetString(bytes), new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                Culture = System.Globalization.CultureInfo.InvariantCulture,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects
            });
        }
    }
}
