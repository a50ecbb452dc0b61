/*
 * Tests two services from the program's Services namespace. SonarServerService is pointed through
 * saved settings at a local licence server on a free port, and a refused login must fire one
 * licence change and leave it without access or email. EncryptionService must round-trip text
 * through AES and throw ArgumentNullException on an empty plaintext or IV.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Torroza.Assets.Settings;
using Torroza.Services;
using Xunit;

namespace Torroza.Tests
{
    [Collection("Settings")]
    public class ServicesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the test program is started before every
        /// test.
        /// </summary>
        public ServicesTests() { TestProgram.Start(); }

        [Fact]
        public void SonarServerServiceLoginIsRefusedByTheLicenceServerAndGrantsNoAccess()
        {
            // Port 0 makes the operating system pick a free port, which is read and released for
            // the licence server to bind.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = LicenceServer.Program.Start(address + "/");
            try
            {
                // The service reads the licence server's address from settings, so the address
                // must be saved before the service is used.
                SettingsManager.SaveSetting(Types.LicenceServerAddress, address);
                var service = new SonarServerService(new EncryptionService());
                var changes = 0;
                service.LicenseChanged += (s, e) => changes++;
                Assert.Throws<UnauthorizedAccessException>(() => service.Authenticate("user@example.org", "secret", "Torroza", false));
                // A refused login still raises LicenseChanged, and exactly once.
                Assert.Equal(1, changes);
                Assert.False(service.MapAccessGranted);
                Assert.False(service.RemoteTerminalAccessGranted);
                Assert.Null(service.Email);
            }
            finally { server.Stop(); }
        }

        [Fact]
        public void EncryptionServiceRoundTripsAndRejectsMissingInput()
        {
            var service = new EncryptionService();
            var key = new byte[32];
            var iv = new byte[16];
            // Seed 1 makes the 32-byte key the same on every run; the 16-byte IV stays all zeros.
            new Random(1).NextBytes(key);
            var cipher = service.EncryptStringToBytes_Aes("zażółć 123", key, iv);
            // The ciphertext must differ from the plain UTF-8 bytes, which shows the text was
            // actually transformed and not just encoded.
            Assert.NotEqual(System.Text.Encoding.UTF8.GetBytes("zażółć 123"), cipher);
            Assert.Equal("zażółć 123", service.DecryptStringFromBytes_Aes(cipher, key, iv));
            // An empty plaintext counts as missing input, not as an empty string to encrypt.
            Assert.Throws<ArgumentNullException>(() => service.EncryptStringToBytes_Aes("", key, iv));
            // On decryption, an empty IV is refused the same way.
            Assert.Throws<ArgumentNullException>(() => service.DecryptStringFromBytes_Aes(cipher, key, new byte[0]));
        }
    }
}
