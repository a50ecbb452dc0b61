/*
 * Defines licence handling: Licence bundles a server URL, login, password, maximum reads-collector
 * count and expiry date, with byte-array fields between them, and the service builds licence keys
 * from such values, decodes and validates keys, and stores or returns the current key.
 */
using System;

namespace Torroza.Models.Models.ReadsCollectors
{
    public struct Licence
    {
        public byte[] Dummy1;
        public string ServerUrl;

        public byte[] Dummy2;
        public string Login;

        public byte[] Dummy3;
        public string Password;

        public byte[] Dummy4;
        public ushort MaxReadsCollectorsCount;

        public byte[] Dummy5;
        public DateTime ValidTo;

        public byte[] Dummy6;
    }

    public interface IIm4LicenceService
    {
        bool HasValidLicence();

        bool ValidateLicenceKey(string licenceKey);

        string GetLicence();

        bool SetLicence(string licenceKey);

        string GenerateLicenceKey(string url, string login, string password, ushort maxReadsCollectors, DateTime validTo);

        Licence DecodeLicence(string licenceKey);
    }
}
