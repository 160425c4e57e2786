/*
 * Drives the licence code through the static state of Definitions, Settings and
 * ActivationValidation, and reads most results from static fields rather than return values. The
 * constructor points the offline licence data file into a fresh temporary folder, sets the error
 * logging level to 0 and empties TRACT, so no test sees what an earlier one wrote. Dispose puts
 * back the verify address and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DupInOut.Classes;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using Xunit;

namespace DupInOut.Tests
{
    /// <summary>
    /// The licence as the program runs it: LoadTimeValidation first, then an online or trial
    /// activation.
    /// </summary>
    public class LicenseTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dio-lic-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so that Dispose can restore the server address that the unreachable-server test
        /// replaces.
        /// </summary>
        private readonly string verifyLicenseUrl = Definitions.ActivationServer_VerifyLicense;

        public LicenseTests()
        {
            Directory.CreateDirectory(folder);
            Definitions.OfflineLicDataFileName = Path.Combine(folder, "OFFLD.dat");
            Definitions.errorLoggingLevel = 0;
            Settings.Default.TRACT = "";
        }

        public void Dispose()
        {
            Definitions.ActivationServer_VerifyLicense = verifyLicenseUrl;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void NewInstallStartsTheTrialFromTheShippedTrialData()
        {
            ActivationValidation activationValidation = new ActivationValidation();

            activationValidation.LoadTimeValidation();
            Assert.False(ActivationValidation.isActivated);

            // The trial goes through the same validation call as a typed key, with the shipped
            // trial key and its Base64-decoded data as the second argument. RegisterTrial then has
            // to succeed.
            activationValidation.OnlineLicenseValidation(Definitions.TrialLicKey, new Base64().Decode(Definitions.TrialLicData));
            Assert.True(activationValidation.RegisterTrial());

            // activationError is passed as the assertion message, so a failure shows the reason. A
            // new trial is expected to start with the full trial limit, write the offline data
            // file and fill TRACT.
            Assert.True(ActivationValidation.isActivated, ActivationValidation.activationError);
            Assert.Equal(Enums.LicenseType.Trial, ActivationValidation.licenseType);
            Assert.Equal(Definitions.TrialLimit, ActivationValidation.trialRemainingDays);
            Assert.True(File.Exists(Definitions.OfflineLicDataFileName));
            Assert.False(string.IsNullOrEmpty(Settings.Default.TRACT));
        }

        [Fact]
        public void KeyTheServerCannotConfirmIsRefusedAsUnreachableServer()
        {
            // A port that was just free: the connection is refused at once
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Only the host and port of the verify address change, to the loopback port that
            // nothing listens on. The request therefore fails quickly, and no offline data file
            // may be left behind.
            Definitions.ActivationServer_VerifyLicense = "http://127.0.0.1:" + port + "/VerifyLicense.php?KEY=#x1&UID=#x2&OPTIONAL=#x3";

            ActivationValidation activationValidation = new ActivationValidation();
            activationValidation.LoadTimeValidation();
            activationValidation.OnlineLicenseValidation(new Functions().AddDashesToProductKey("ABCDE12345FGHIJ"));

            Assert.False(ActivationValidation.isActivated);
            Assert.Equal("OLVx06", ActivationValidation.activationError);
            Assert.StartsWith(Dictionary.Default.FailedToReachActivationServer_Error, ActivationValidation.friendlyActivationError);
            Assert.False(File.Exists(Definitions.OfflineLicDataFileName));
        }

        [Fact]
        public void EmptyAndForbiddenKeysAreRefusedBeforeAnyServerRequest()
        {
            ActivationValidation activationValidation = new ActivationValidation();
            activationValidation.LoadTimeValidation();

            activationValidation.OnlineLicenseValidation("");
            Assert.False(ActivationValidation.isActivated);
            Assert.Contains(Dictionary.Default.InvalidLicenseKey_Error, ActivationValidation.friendlyActivationError);

            string forbiddenKey = "QWERT-YUIOP-ASDFG";
            string[] forbiddenHashes = Definitions.forbiddenLicKeysMD5Hashes;
            // The forbidden list holds hashes, so the test appends the hash of its own key. It
            // restores the list in finally because Definitions is static and shared with the other
            // tests.
            Definitions.forbiddenLicKeysMD5Hashes = forbiddenHashes.Concat(new[] { new Functions().GenerateMD5Hash(forbiddenKey) }).ToArray();
            try
            {
                activationValidation.OnlineLicenseValidation(forbiddenKey);
            }
            finally
            {
                Definitions.forbiddenLicKeysMD5Hashes = forbiddenHashes;
            }

            Assert.False(ActivationValidation.isActivated);
            // A forbidden key is expected to carry both codes in the one error text.
            Assert.Contains("IKBOx01", ActivationValidation.activationError);
            Assert.Contains("OLVx04", ActivationValidation.activationError);
        }
    }
}
