// Stand-in for the CredentialManagement package (Windows Credential Manager; not served): the members
// Torroza.Services calls, keeping each credential in a file of its own under the user's local data.
using System;
using System.IO;

namespace CredentialManagement
{
    public enum PersistanceType { Session = 1, LocalComputer = 2, Enterprise = 3 }

    public class Credential
    {
        public string Target { get; set; }
        public string Description { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public PersistanceType PersistanceType { get; set; }

        string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CredentialManagement", Target);

        public bool Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, new[] { Description, Username, Password });
            return true;
        }

        public bool Load()
        {
            if (!File.Exists(FilePath)) return false;
            var lines = File.ReadAllLines(FilePath);
            Description = lines[0];
            Username = lines[1];
            Password = lines[2];
            return true;
        }
    }
}
