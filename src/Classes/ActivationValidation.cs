using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using Microsoft.Win32;

namespace DupInOut.Classes
{
    public class ActivationValidation
    {
        #region Properties
        public static string activatedKey;
        public static string activationError;
        public static string friendlyActivationError;
        public static string thisMachineFingerprint;
        public static int trialConsumptionDays;
        public static int trialRemainingDays;
        public static bool isActivated;
        public static bool isFreeKey;
        public static bool trialPeriodExpired;
        public static DateTime trialExpiryDate;
        public static Enums.LicenseType licenseType;
        private static string cmdKey;
        private static string encodedThisMachineFingerprint;
        private static string credKey;
        private static string thisBaseBoardSerial;
        private static string thisBaseBoardSerialChecksum;
        private static string thisBIOSSerial;
        private static string thisBIOSSerialChecksum;
        private static string thisCPUManufacturer;
        private static string thisCPUManufacturerChecksum;
        private static string thisHDDSerial;
        private static string thisHDDSerialChecksum;
        private static string thisProcessorID;
        private static string thisProcessorIDChecksum;
        private string cmdRegKeyName;
        private string decryptedBaseBoardSerialChecksum;
        private string decryptedBIOSSerialChecksum;
        private string decryptedCMDTimestamp;
        private string decryptedCPUManufacturerChecksum;
        private string decryptedHDDSerialChecksum;
        private string decryptedLicEndDate;
        private string decryptedLicenseData;
        private string decryptedLicKey;
        private string decryptedLicStartDate;
        private string decryptedProcessorIDChecksum;
        private string encryptedLicenseData;
        private string trialStartDateEncoded;
        private int decryptedUpdateLicTotalYears;
        private int fingerprintCorrectnessIndex;
        #endregion

        #region Public functions
        /// <summary>
        /// Load-time validation
        /// </summary>
        public void LoadTimeValidation()
        {
            try
            {
                // Get hardware configurations
                if (!GetHardwareConfigs())
                { throw new Exception("LTVx01"); }

                // Decode operational keys
                if (!DecodePublicKey())
                { throw new Exception("LTVx02"); }

                // Generate current machine hardware fingerprint
                if (!GenerateMachineFingerprint())
                { throw new Exception("LTVx03"); }

                // Read license data from offline license file
                if (!ReadLicenseFileData())
                { throw new Exception("LTVx04"); }

                // Split components of license details
                if (!ExtractLicenseDetails())
                { throw new Exception("LTVx05"); }

                // Detect clock manipulation
                if (DetectClockManipulation())
                { throw new Exception("LTVx06"); }

                // Validate license details
                if (!ValidateLicense())
                { throw new Exception("LTVx07"); }

                // Write clock manipulation data
                if (!WriteClockManipulationData())
                { throw new Exception("LTVx08"); }

                // Check if the license key is restricted by geography
                if (IsForbiddenCountry(decryptedLicKey))
                { throw new Exception("LTVx09"); }

                // Check if this machine's UID is restricted
                if (IsMachineUIDBlocked())
                { throw new Exception("LTVx10"); }

                // Check if the license key is restricted by license revocation
                if (IsKeyBlockedOffline(decryptedLicKey))
                { throw new Exception("LTVx11"); }

                // Verify trial
                if (!VerifyTrial())
                { throw new Exception("LTVx12"); }

                // Successfully activated
                activatedKey = decryptedLicKey;
                DupInOut.Data.Settings.Settings.Default.LastActStatus = 1;
                isActivated = true;
            }
            catch (Exception ex)
            {
                isActivated = false;
                errList.Add(ex.Message);

                // Perform deferred online validation if license expired error is found
                if (errList.Exists(x => x == "VLx05"))
                { OnlineLicenseValidation(decryptedLicKey); }

                CompileError(decryptedLicKey);
            }
        }

        /// <summary>
        /// Online license validation procedure that will be triggered only manually after the load-time validation
        /// </summary>
        /// <param name="licKey"></param>
        /// <param name="serverResponse"></param>
        public void OnlineLicenseValidation(string licKey, string serverResponse = "")
        {
            try
            {
                ClearLicenseData();

                // Throws error if the license key is empty
                if (string.IsNullOrEmpty(licKey))
                { throw new Exception("OLVx01"); }

                // Check if the license key is restricted by geography
                if (IsForbiddenCountry(licKey))
                { throw new Exception("OLVx02"); }

                // Check if this machine's UID is restricted
                if (IsMachineUIDBlocked())
                { throw new Exception("OLVx03"); }

                // Check if the license key is restricted
                if (IsKeyBlockedOffline(licKey))
                { throw new Exception("OLVx04"); }

                // Request license key & machine UID to the server
                if (!DownloadLicenseData(licKey, serverResponse))
                { throw new Exception("OLVx05"); }

                // Cancel online activation if no data was downloaded
                if (string.IsNullOrEmpty(encryptedLicenseData))
                { throw new Exception("OLVx06"); }

                // Throws error in case the activation server is not reachable
                if (encryptedLicenseData.Equals("0", StringComparison.OrdinalIgnoreCase))
                { throw new Exception("OLVx07"); }

                if (encryptedLicenseData.Equals("INVALID_INPUT", StringComparison.OrdinalIgnoreCase))
                { throw new Exception("OLVx15"); }

                if (encryptedLicenseData.Equals("KEY_NOT_FOUND", StringComparison.OrdinalIgnoreCase))
                { throw new Exception("OLVx16"); }

                if (encryptedLicenseData.Equals("MACHINE_MISMATCH", StringComparison.OrdinalIgnoreCase))
                { throw new Exception("OLVx17"); }

                // Decrypt downloaded data
                if (!DecryptLicenseData())
                { throw new Exception("OLVx08"); }

                // Extract license details
                if (!ExtractLicenseDetails())
                { throw new Exception("OLVx09"); }

                // Validate license details
                if (!ValidateLicense())
                { throw new Exception("OLVx10"); }

                // Perform this when the trial key was just activated
                if (CheckIfTrialKey() && !RegisterMachineFingerprint(licKey))
                { throw new Exception("OLVx11"); }

                // Write clock manipulation validation registry config
                if (!WriteClockManipulationData())
                { throw new Exception("OLVx12"); }

                // Save license details for later use offline
                if (!SaveLicenseDataOffline())
                { throw new Exception("OLVx13"); }

                // Verify trial
                if (!VerifyTrial())
                { throw new Exception("OLVx14"); }

                // Successfully activated
                activatedKey = decryptedLicKey;
                DupInOut.Data.Settings.Settings.Default.LastActStatus = 1;
                isActivated = true;
            }
            catch (Exception ex)
            {
                isActivated = false;
                errList.Add(ex.Message);

                CompileError(licKey);
            }
        }
        #endregion

        #region Private functions

        #region Fingerprint validations
        /// <summary>
        /// Fetch hardware information of the current machine
        /// </summary>
        /// <returns></returns>
        private bool GetHardwareConfigs()
        {
            try
            {
                // Get hardware configuration details from the current machine
                thisProcessorID = fingerPrint.GetHardwareInfo("Win32_Processor", "ProcessorId");
                thisHDDSerial = fingerPrint.GetHardwareInfo("Win32_DiskDrive", "SerialNumber");
                thisBaseBoardSerial = fingerPrint.GetHardwareInfo("Win32_BaseBoard", "SerialNumber");
                thisBIOSSerial = fingerPrint.GetHardwareInfo("Win32_BIOS", "SerialNumber");
                thisCPUManufacturer = fingerPrint.GetHardwareInfo("Win32_Processor", "Manufacturer");

                return true;
            }
            catch
            {
                errList.Add("GHCx00");
                return false;
            }
        }

        /// <summary>
        /// Decodes the applied key from Base64
        /// </summary>
        /// <returns></returns>
        private bool DecodePublicKey()
        {
            try
            {
                string decoded = base64.Decode(credData.key);
                if (string.IsNullOrEmpty(decoded))
                { throw new Exception("DPKx01"); }

                credKey = decoded;
                return true;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Combine hardware info checksums to generate machine UID
        /// </summary>
        /// <returns></returns>
        private bool GenerateMachineFingerprint()
        {
            try
            {
                thisProcessorIDChecksum = functions.GetChecksum(thisProcessorID);
                thisHDDSerialChecksum = functions.GetChecksum(thisHDDSerial);
                thisBaseBoardSerialChecksum = functions.GetChecksum(thisBaseBoardSerial);
                thisBIOSSerialChecksum = functions.GetChecksum(thisBIOSSerial);
                thisCPUManufacturerChecksum = functions.GetChecksum(thisCPUManufacturer);

                // Final machine UID based on isolated checksums
                thisMachineFingerprint = string.Concat(thisProcessorIDChecksum, ",", thisHDDSerialChecksum, ",", thisBaseBoardSerialChecksum, ",", thisBIOSSerialChecksum, ",", thisCPUManufacturerChecksum);

                return true;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Encodes an input of this machine UID using Base64 (Only for activation)
        /// </summary>
        /// <returns></returns>
        private bool EncodeMachineFP(string fingerprint)
        {
            try
            {
                // Encode current machine UID using Base64
                encodedThisMachineFingerprint = base64.Encode(fingerprint);
                return true;
            }
            catch
            {
                errList.Add("EMFx00");
                return false;
            }
        }

        /// <summary>
        /// Reads stored license data from local file
        /// </summary>
        /// <returns></returns>
        private bool ReadLicenseFileData()
        {
            try
            {
                // Fail if license file doesn't exist
                if (!File.Exists(Definitions.OfflineLicDataFileName))
                { throw new Exception("RLFDx01"); }

                // Read license file data if the stored license file exists
                if (!ReadLicFileAllText())
                { throw new Exception("RLFDx02"); }

                // Fail if license file is empty
                if (string.IsNullOrEmpty(encryptedLicenseData))
                { throw new Exception("RLFDx03"); }

                // Decrypt license file data using RSA
                if (!DecryptLicenseData())
                { throw new Exception("RLFDx04"); }

                // Fail if decrypted license file is empty
                if (string.IsNullOrEmpty(decryptedLicenseData))
                { throw new Exception("RLFDx05"); }

                return true;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads stored license file
        /// </summary>
        /// <returns></returns>
        private bool ReadLicFileAllText()
        {
            try
            {
                encryptedLicenseData = File.ReadAllText(Definitions.OfflineLicDataFileName, Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                errList.Add("RLFATx00");
                return false;
            }
        }

        /// <summary>
        /// Decrypts the encrypted license data using asymmetric RSA algorithm
        /// </summary>
        /// <returns></returns>
        private bool DecryptLicenseData()
        {
            try
            {
                decryptedLicenseData = RSACryptography.Decrypt(encryptedLicenseData, credKey, 2048);
                return true;
            }
            catch (Exception)
            {
                errList.Add("DLDx00");
                return false;
            }
        }

        /// <summary>
        /// Splits different fields of the decrypted license data
        /// </summary>
        /// <returns></returns>
        private bool ExtractLicenseDetails()
        {
            try
            {
                // Read components from identified split characters
                string splittedLicKey = SplitDataFromLicense(0);
                string splittedLicStartDate = SplitDataFromLicense(1);
                string splittedLicEndDate = SplitDataFromLicense(2);
                string splittedUpdateLicTotalYears = SplitDataFromLicense(3);
                string splittedProcessorIDChecksum = SplitDataFromLicense(4);
                string splittedHDDSerialChecksum = SplitDataFromLicense(5);
                string splittedBaseBoardSerialChecksum = SplitDataFromLicense(6);
                string splittedBIOSSerialChecksum = SplitDataFromLicense(7);
                string splittedCPUManufacturerChecksum = SplitDataFromLicense(8);

                // Detect unsplitted component failure
                if (string.IsNullOrEmpty(splittedLicKey))
                { throw new Exception("ELDx01"); }
                if (string.IsNullOrEmpty(splittedLicStartDate))
                { throw new Exception("ELDx02"); }
                if (string.IsNullOrEmpty(splittedLicEndDate))
                { throw new Exception("ELDx03"); }
                if (string.IsNullOrEmpty(splittedUpdateLicTotalYears))
                { throw new Exception("ELDx04"); }
                if (string.IsNullOrEmpty(splittedProcessorIDChecksum))
                { throw new Exception("ELDx05"); }
                if (string.IsNullOrEmpty(splittedHDDSerialChecksum))
                { throw new Exception("ELDx06"); }
                if (string.IsNullOrEmpty(splittedBaseBoardSerialChecksum))
                { throw new Exception("ELDx07"); }
                if (string.IsNullOrEmpty(splittedBIOSSerialChecksum))
                { throw new Exception("ELDx08"); }
                if (string.IsNullOrEmpty(splittedCPUManufacturerChecksum))
                { throw new Exception("ELDx09"); }

                // Assign successfully parsed license details
                decryptedLicKey = splittedLicKey;
                decryptedLicStartDate = splittedLicStartDate;
                decryptedLicEndDate = splittedLicEndDate;
                decryptedUpdateLicTotalYears = int.Parse(splittedUpdateLicTotalYears);
                decryptedProcessorIDChecksum = splittedProcessorIDChecksum;
                decryptedHDDSerialChecksum = splittedHDDSerialChecksum;
                decryptedBaseBoardSerialChecksum = splittedBaseBoardSerialChecksum;
                decryptedBIOSSerialChecksum = splittedBIOSSerialChecksum;
                decryptedCPUManufacturerChecksum = splittedCPUManufacturerChecksum;

                // Create the registry key name for clock-manipulation detection
                if (!CreateCMDRegKeyName())
                { throw new Exception("ELDx10"); }

                return true;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Splits various license data
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string SplitDataFromLicense(int index)
        {
            try
            {
                // splits the license data to have
                // KEY 0, ACTIVATION_DATE 1, UPDATE_VALID_DATE 2, TOTAL_UPDATE_YEARS 3,
                // PROCESSORID 4, HDD 5, BASEBOARD 6, BIOS 7, CPUMANUFACTURER 8
                return decryptedLicenseData.Split(',')[index];
            }
            catch (Exception)
            {
                errList.Add("SFLx00");
                return string.Empty;
            }
        }

        /// <summary>
        /// Cleans up local variables
        /// </summary>
        private void ClearLicenseData()
        {
            activatedKey = string.Empty;
            isActivated = false;
            activationError = string.Empty;
            friendlyActivationError = string.Empty;
            decryptedLicKey = string.Empty;
            decryptedLicStartDate = string.Empty;
            decryptedLicEndDate = string.Empty;
            decryptedUpdateLicTotalYears = 0;
            decryptedProcessorIDChecksum = string.Empty;
            decryptedHDDSerialChecksum = string.Empty;
            decryptedBaseBoardSerialChecksum = string.Empty;
            decryptedBIOSSerialChecksum = string.Empty;
            decryptedCPUManufacturerChecksum = string.Empty;
        }

        /// <summary>
        /// Validates the license key, validity dates, fingerprint and update period
        /// </summary>
        /// <returns></returns>
        private bool ValidateLicense()
        {
            try
            {
                // Validate for license key emptiness
                if (string.IsNullOrEmpty(SplitDataFromLicense(0)))
                { throw new Exception("VLx01"); }

                // Validate for activation range
                if (!functions.IsValidDate(decryptedLicStartDate, Definitions.DateTimeCultureInvariantCulture))
                { throw new Exception("VLx02"); }

                if (!functions.IsValidDate(decryptedLicEndDate, Definitions.DateTimeCultureInvariantCulture))
                { throw new Exception("VLx03"); }

                DateTime parsedLicStartDate = Convert.ToDateTime(decryptedLicStartDate, Definitions.DateTimeCultureInvariantCulture);
                DateTime parsedLicEndDate = Convert.ToDateTime(decryptedLicEndDate, Definitions.DateTimeCultureInvariantCulture);
                DateTime today = Convert.ToDateTime(DateTime.Now, Definitions.DateTimeCultureInvariantCulture);

                if (today < parsedLicStartDate)
                { throw new Exception("VLx04"); }
                if (today > parsedLicEndDate)
                { throw new Exception("VLx05"); }

                // Verify digital fingerprint using flexible license matching
                if (!VerifyDigitalFingerprint())
                { throw new Exception("VLx06"); }

                // Validate app version build date to the license valid date window
                if (!functions.IsValidDate((parsedLicStartDate.AddYears(decryptedUpdateLicTotalYears)).ToString(Definitions.DateTimeCultureInvariantCulture), Definitions.DateTimeCultureInvariantCulture))
                { throw new Exception("VLx07"); }

                DateTime licValidDate = Convert.ToDateTime((parsedLicStartDate.AddYears(decryptedUpdateLicTotalYears)), Definitions.DateTimeCultureInvariantCulture);

                if (!functions.IsValidDate(Definitions.AppVersionBuildDate, Definitions.DateTimeCultureInvariantCulture))
                { throw new Exception("VLx08"); }

                if (Convert.ToDateTime(Definitions.AppVersionBuildDate, Definitions.DateTimeCultureInvariantCulture) > licValidDate)
                { throw new Exception("VLx09"); }

                return true;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Validate digital fingerprint
        /// </summary>
        /// <returns></returns>
        private bool VerifyDigitalFingerprint()
        {
            try
            {
                int indexcount = 0;

                // Don't validate if the key is a trial
                if (CheckIfTrialKey())
                { return true; }

                // Validate fingerprint components
                if (decryptedProcessorIDChecksum == thisProcessorIDChecksum)
                { ++indexcount; }
                else
                { errList.Add("VDFx01"); }

                if (decryptedHDDSerialChecksum == thisHDDSerialChecksum)
                { ++indexcount; }
                else
                { errList.Add("VDFx02"); }

                if (decryptedBaseBoardSerialChecksum == thisBaseBoardSerialChecksum)
                { ++indexcount; }
                else
                { errList.Add("VDFx03"); }

                if (decryptedBIOSSerialChecksum == thisBIOSSerialChecksum)
                { ++indexcount; }
                else
                { errList.Add("VDFx04"); }

                if (decryptedCPUManufacturerChecksum == thisCPUManufacturerChecksum)
                { ++indexcount; }
                else
                { errList.Add("VDFx05"); }

                fingerprintCorrectnessIndex = indexcount;

                if (indexcount < Definitions.minFingerprintCorrectnessIndex)
                { return false; }
                else
                { return true; }
            }
            catch (Exception)
            {
                errList.Add("VDFx00");
                return false;
            }
        }

        /// <summary>
        /// Checks if the key is a trial
        /// </summary>
        /// <returns></returns>
        private bool CheckIfTrialKey()
        {
            if (

                decryptedProcessorIDChecksum == Definitions.TrialString &&
                decryptedHDDSerialChecksum == Definitions.TrialString &&
                decryptedBaseBoardSerialChecksum == Definitions.TrialString &&
                decryptedBIOSSerialChecksum == Definitions.TrialString &&
                decryptedCPUManufacturerChecksum == Definitions.TrialString

            )
            { return true; }

            else
            { return false; }
        }
        #endregion

        #region Clock manipulation validations
        /// <summary>
        /// Detects clock-manipulation occurance
        /// </summary>
        /// <returns></returns>
        private bool DetectClockManipulation()
        {
            try
            {
                // Read registry data
                if (string.IsNullOrEmpty(ReadCMDRegistryValue()))
                { throw new Exception("DCMx01"); }

                string encryptedTimeStamp = ReadCMDRegistryValue();

                // Form a key for AES decoding
                if (!GenerateCMDKey())
                { throw new Exception("DCMx02"); }

                if (string.IsNullOrEmpty(DecodeCMDRegistryValue(encryptedTimeStamp)))
                { throw new Exception("DCMx03"); }

                decryptedCMDTimestamp = DecodeCMDRegistryValue(encryptedTimeStamp);

                if (!functions.IsValidDate(decryptedCMDTimestamp, Definitions.DateTimeCultureInvariantCulture))
                { throw new Exception("DCMx04"); }

                DateTime today = Convert.ToDateTime(DateTime.Now, Definitions.DateTimeCultureInvariantCulture);
                DateTime parsedDecryptedCMD = Convert.ToDateTime(decryptedCMDTimestamp, Definitions.DateTimeCultureInvariantCulture);

                // Report clock manipulation if the stored timestamp lies in the future
                if (today < parsedDecryptedCMD)
                { throw new Exception("DCMx05"); }

                return false;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                return true;
            }
        }

        /// <summary>
        /// Read last timestamp from the registry
        /// </summary>
        /// <returns></returns>
        private string ReadCMDRegistryValue()
        {
            try
            {
                return registryOperations.LoadFromRegistry(Definitions.Program_RegistryRoot, cmdRegKeyName);
            }
            catch
            {
                errList.Add("RCRVx00");
                return string.Empty;
            }
        }

        /// <summary>
        /// Decodes encrypted CMD registry value using AES
        /// </summary>
        /// <param name="encryptedTimeStamp"></param>
        /// <returns></returns>
        private string DecodeCMDRegistryValue(string encryptedTimeStamp)
        {
            try
            {
                return AESCryptography.Decrypt(encryptedTimeStamp, cmdKey);
            }
            catch
            {
                errList.Add("DCRVx00");
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes the current timestamp to the registry to detect clock manipulation
        /// </summary>
        /// <returns></returns>
        private bool WriteClockManipulationData()
        {
            try
            {
                if (!GenerateCMDKey())
                { throw new Exception("WCMDx01"); }

                if (string.IsNullOrEmpty(EncodeCMDRegistryValue()))
                { throw new Exception("WCMDx02"); }

                string encodedTimestamp = EncodeCMDRegistryValue();

                if (!WriteEncryptedDataToCMDRegistryValue(encodedTimestamp))
                { throw new Exception("WCMDx03"); }

                return true;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Creates a registry name for CMD flag, from the license string checksum
        /// </summary>
        /// <returns></returns>
        private bool CreateCMDRegKeyName()
        {
            try
            {
                // Reformat the registry key name based on the license string
                string registryKeyName = functions.GetChecksum(encryptedLicenseData);

                if (registryKeyName.Length > 8)
                {
                    cmdRegKeyName = registryKeyName.Substring(0, 8);
                }
                else
                {
                    cmdRegKeyName = registryKeyName;
                }

                return true;
            }
            catch
            {
                errList.Add("CCRKNx00");
                return false;
            }
        }

        /// <summary>
        /// Generates a key for encryption and decryption
        /// </summary>
        /// <returns></returns>
        private bool GenerateCMDKey()
        {
            try
            {
                // Create an AES key from the license string
                int licLength = decryptedLicenseData.Length;

                // In case the lic string is shorter than 32 characters, the credential key will be used for AES
                if (licLength < 32)
                {
                    cmdKey = credData.key.Substring(0, 32);
                }
                else if (licLength >= 32 && licLength < 46)
                {
                    // In case the lic string is over 32 but below 46 characters
                    cmdKey = decryptedLicenseData.Substring(0, 32);
                }
                else
                {
                    // In case the lic string is 46 characters or more
                    cmdKey = decryptedLicenseData.Substring(14, 32);
                }

                return true;
            }
            catch
            {
                errList.Add("GCMDKx00");
                return false;
            }
        }

        /// <summary>
        /// Encrypts CMD registry value using AES
        /// </summary>
        /// <returns></returns>
        private string EncodeCMDRegistryValue()
        {
            try
            {
                DateTime now = Convert.ToDateTime(DateTime.Now, Definitions.DateTimeCultureInvariantCulture);
                return AESCryptography.Encrypt(now.ToString(Definitions.DateTimeCultureInvariantCulture), cmdKey);
            }
            catch
            {
                errList.Add("ECRVx00");
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes encrypted clock-manipulation data to registry
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool WriteEncryptedDataToCMDRegistryValue(string data)
        {
            try
            {
                registryOperations.WriteToRegistry(Definitions.Program_RegistryRoot, cmdRegKeyName, data);
                return true;
            }
            catch
            {
                errList.Add("WEDTCRVx00");
                return false;
            }
        }
        #endregion

        #region Forbid status validations
        /// <summary>
        /// Check if the current machine key is restricted
        /// </summary>
        /// <returns></returns>
        private bool IsMachineUIDBlocked()
        {
            try
            {
                // Compare against local forbidden UID database
                string md5Hash = functions.GenerateMD5Hash(thisMachineFingerprint);

                if (string.IsNullOrEmpty(md5Hash))
                {
                    errList.Add("IMUBx01");
                    return true;
                }

                if (Definitions.forbiddenMachineUIDsMD5Hashes.Contains(md5Hash))
                {
                    errList.Add("IMUBx02");
                    return true;
                }

                return false;
            }
            catch
            {
                errList.Add("IMUBx00");
                return true;
            }
        }

        /// <summary>
        /// Check if the customer key is restricted
        /// </summary>
        /// <param name="licKey"></param>
        /// <returns></returns>
        private bool IsKeyBlockedOffline(string licKey)
        {
            try
            {
                // Compare against local forbidden Keys database
                string md5Hash = functions.GenerateMD5Hash(licKey);

                if (string.IsNullOrEmpty(md5Hash))
                { return true; }

                if (Definitions.forbiddenLicKeysMD5Hashes.Contains(md5Hash))
                {
                    errList.Add("IKBOx01");
                    return true;
                }

                return false;
            }
            catch
            {
                errList.Add("IKBOx00");
                return true;
            }
        }

        /// <summary>
        /// Check if the customer key is restricted
        /// </summary>
        /// <param name="licKey"></param>
        /// <returns></returns>
        private bool IsKeyBlocked(string licKey)
        {
            try
            {
                string serverData = Definitions.ActivationServer_IsKeyBlocked.Replace("#x1", licKey);
                if (!string.IsNullOrEmpty(functions.HttpClientRequest(serverData)))
                {
                    return true;
                }

                return false;
            }
            catch
            {
                errList.Add("IKBx00");
                return true;
            }
        }
        #endregion

        #region Online activation
        /// <summary>
        /// Download license details
        /// </summary>
        /// <param name="licKey"></param>
        /// <returns></returns>
        private bool DownloadLicenseData(string licKey, string offlineLicenseData = "")
        {
            try
            {
                // Initiate request to license server
                if (string.IsNullOrEmpty(offlineLicenseData))
                {
                    string serverData = Definitions.ActivationServer_VerifyLicense
                        .Replace("#x1", licKey)
                        .Replace("#x2", thisMachineFingerprint)
                        .Replace("#x3", Environment.OSVersion.VersionString + "_" + Definitions.AppVersionReadable + "_" + DateTime.Now.ToShortDateString());
                    encryptedLicenseData = functions.HttpClientRequest(serverData);
                }
                else
                {
                    encryptedLicenseData = offlineLicenseData;
                }

                return true;
            }
            catch
            {
                errList.Add("DLDx00");
                return false;
            }
        }

        /// <summary>
        /// Informs license server to save trial license details
        /// </summary>
        /// <param name="licKey"></param>
        /// <returns></returns>
        public bool RegisterMachineFingerprint(string licKey)
        {
            try
            {
                // Initiate request to license server
                string serverData = Definitions.ActivationServer_RegisterFingerprint
                    .Replace("#x1", licKey)
                    .Replace("#x2", thisMachineFingerprint)
                    .Replace("#x3", Definitions.AppVersionReadable)
                    .Replace("#x4", Environment.OSVersion.VersionString);

                functions.HttpClientRequest(serverData);

                return true;
            }
            catch
            {
                errList.Add("RMFx00");
                return false;
            }
        }

        /// <summary>
        /// Write license data to local Lic file
        /// </summary>
        /// <returns></returns>
        private bool SaveLicenseDataOffline()
        {
            try
            {
                // Delete the existing license file
                if (!DeleteOldLicFile())
                { throw new Exception("SLDOx01"); }

                // Write new license file
                if (!WriteLicFile())
                { throw new Exception("SLDOx02"); }

                return true;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes old license file
        /// </summary>
        /// <returns></returns>
        private bool DeleteOldLicFile()
        {
            try
            {
                if (File.Exists(Definitions.OfflineLicDataFileName))
                { functions.AwaitFileDeletion(Definitions.OfflineLicDataFileName, 1000); }

                return true;
            }
            catch
            {
                errList.Add("DOLFx00");
                return false;
            }
        }

        /// <summary>
        /// Writes downloaded license file
        /// </summary>
        /// <returns></returns>
        private bool WriteLicFile()
        {
            try
            {
                // Write file
                using (FileStream licfile = File.Create(Definitions.OfflineLicDataFileName))
                {
                    byte[] info = new UTF8Encoding(true).GetBytes(encryptedLicenseData);
                    licfile.Write(info, 0, info.Length);
                }

                return true;
            }
            catch
            {
                errList.Add("SLFx00");
                return false;
            }
        }
        #endregion

        #region Trial processes
        /// <summary>
        /// Trial validation
        /// </summary>
        /// <returns></returns>
        private bool VerifyTrial()
        {
            try
            {
                if (!DefineLicKeyType())
                { throw new Exception("VTx01"); }

                if (licenseType == Enums.LicenseType.Regular)
                { return true; }

                if (!IsTrialPeriodLeft())
                { throw new Exception("VTx02"); }

                return true;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                CancelTrial();
                return false;
            }
        }

        /// <summary>
        /// Defines whether the key is trial or regular
        /// </summary>
        /// <returns></returns>
        private bool DefineLicKeyType()
        {
            try
            {
                if (string.IsNullOrEmpty(decryptedLicKey))
                {
                    licenseType = Enums.LicenseType.NotActivated;
                    throw new Exception("DLKTx01");
                }

                if (decryptedLicKey.Equals(Definitions.TrialLicKey, StringComparison.OrdinalIgnoreCase))
                {
                    licenseType = Enums.LicenseType.Trial;
                }
                else
                {
                    licenseType = Enums.LicenseType.Regular;
                    trialPeriodExpired = true;
                    trialExpiryDate = DateTime.Now;

                    // No need to save trial cycle since its a regular key activated
                    Data.Settings.Settings.Default.TRACT = "0";
                    Data.Settings.Settings.Default.Save();
                }

                return true;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks trial consumption days
        /// </summary>
        /// <returns></returns>
        private bool IsTrialPeriodLeft()
        {
            try
            {
                // Read trial setting
                trialStartDateEncoded = Data.Settings.Settings.Default.TRACT;
                if (string.IsNullOrEmpty(trialStartDateEncoded))
                { return true; }

                if (trialStartDateEncoded == "0")
                { throw new Exception("ITPLx01"); }

                // Decode trial encoded start date
                string trialStartDateDecoded = base64.Decode(trialStartDateEncoded);
                if (!functions.IsValidDate(trialStartDateDecoded, Definitions.DateTimeCultureInvariantCulture))
                { throw new Exception("ITPLx02"); }

                DateTime parsedTrialStartDate = Convert.ToDateTime(trialStartDateDecoded, Definitions.DateTimeCultureInvariantCulture);

                // Compare trial period with present date
                int trialCycle = (Convert.ToDateTime(DateTime.Now, Definitions.DateTimeCultureInvariantCulture) - parsedTrialStartDate).Days;
                if (trialCycle >= 0 && trialCycle <= Definitions.TrialLimit)
                {
                    // Consumption is in range // Store the days passed since trial cycle start and remaining days
                    trialConsumptionDays = trialCycle;
                    trialRemainingDays = Definitions.TrialLimit - trialConsumptionDays;
                    trialExpiryDate = DateTime.Now.AddDays(trialRemainingDays);
                    trialPeriodExpired = false;
                }
                else
                {
                    // Consumption is beyond the limit
                    throw new Exception("ITPLx03");
                }

                return true;
            }
            catch (Exception ex)
            {
                errList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Registers installer as a trial version
        /// </summary>
        /// <returns></returns>
        public bool RegisterTrial()
        {
            try
            {
                // Assign trial details
                licenseType = Enums.LicenseType.Trial;
                trialPeriodExpired = false;
                trialConsumptionDays = 0;
                trialRemainingDays = Definitions.TrialLimit;
                trialExpiryDate = DateTime.Now.AddDays(trialRemainingDays);

                // Encode and store start date, in invariant format
                DateTime startDate = Convert.ToDateTime(DateTime.Now, Definitions.DateTimeCultureInvariantCulture);
                Data.Settings.Settings.Default.TRACT = base64.Encode(startDate.ToString(Definitions.DateTimeCultureInvariantCulture));
                Data.Settings.Settings.Default.Save();

                return true;
            }
            catch
            {
                errList.Add("RTx00");
                return false;
            }
        }

        /// <summary>
        /// Cancels trial on rare situations
        /// </summary>
        private void CancelTrial()
        {
            // Assign negative trial details
            trialConsumptionDays = Definitions.TrialLimit;
            trialRemainingDays = 0;
            trialExpiryDate = DateTime.Now;

            trialPeriodExpired = true;
            isActivated = false;
            licenseType = Enums.LicenseType.NotActivated;

            // No need to save trial cycle since it ended
            Data.Settings.Settings.Default.TRACT = "0";
            Data.Settings.Settings.Default.LastActStatus = 0;
            Data.Settings.Settings.Default.Save();

            ClearLicenseData();
            DeleteOldLicFile();
        }
        #endregion

        #region Utility functions
        /// <summary>
        /// Buy a license online
        /// </summary> 
        public void BuyLicenseOnline()
        {
            string affCode = Data.Settings.Settings.Default.CustomBuildAffCode;

            if (string.IsNullOrEmpty(affCode))
            {
                System.Diagnostics.Process.Start(Definitions.BuyLicenseLink);
            }
            else
            {
                System.Diagnostics.Process.Start(Definitions.BuyLicenseLink_Aff.Replace("#x1", affCode));
            }
        }
        #endregion

        #region Forbidden country licenses
        /// <summary>
        /// Verifies if the key is a free key whose country restricted
        /// </summary> 
        private bool IsForbiddenCountry(string key)
        {
            try
            {
                string sanitizedKey = key.Replace("-", "");
                isFreeKey = sanitizedKey.StartsWith(Definitions.FreeKeyPrefix, StringComparison.OrdinalIgnoreCase) || sanitizedKey.Equals(Definitions.TrialLicKey, StringComparison.OrdinalIgnoreCase);
                if (!isFreeKey)
                { return false; }

                // Fetch current region
                RegistryKey rKey = Registry.CurrentUser.OpenSubKey(@"Control Panel\International\Geo");
                String geoID = (String)rKey.GetValue("Nation");
                string twoDigitCountryCode = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                       .Select(x => new RegionInfo(x.ToString()))
                       .Where(r => r.GeoId == int.Parse(geoID))
                       .FirstOrDefault().ISOCurrencySymbol;

                if (Definitions.forbiddenCountries.Contains(twoDigitCountryCode))
                {
                    errList.Add("IFCx01");
                    return true;
                }

                return false;
            }
            catch
            {
                errList.Add("IFCx00");
                return false;
            }
        }
        #endregion

        #region Error reporter
        /// <summary>
        /// Compiles error message from error log
        /// </summary>
        /// <param name="activationKey"></param>
        private void CompileError(string activationKey)
        {
            activationError = functions.ConvertListOfStringToString(errList);

            friendlyActivationError = string.Empty;
            string logInfo = string.Format(
                "ActivationKey={0}{1}ReasonCode={2}{3}AppVer={4}{5}OS={6}{7}Is64Bit={8}{9}MachineUID={10}",
                activationKey, Environment.NewLine,
                activationError, Environment.NewLine,
                Definitions.AppVersionReadable, Environment.NewLine,
                Environment.OSVersion.VersionString, Environment.NewLine,
                Environment.Is64BitOperatingSystem, Environment.NewLine,
                thisMachineFingerprint.Replace(",", ":"));

            if (errList.Exists(x => x == "VLx06"))
            {
                // Digital fingerprint in offline license activation didn't match
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.DigitalFingerprintMismatch_Error)
                    .Replace("#x2", logInfo);
            }
            else if (errList.Exists(x => x == "OLVx06"))
            {
                // Failed to reach activation server
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.FailedToReachActivationServer_Error)
                    .Replace("#x2", logInfo);
            }
            else if (errList.Exists(x => x == "OLVx07"))
            {
                // Invalid license key
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.InvalidLicenseKey_Error)
                    .Replace("#x2", logInfo);
            }
            else if (errList.Exists(x => x == "OLVx01"))
            {
                // Empty license key
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.InvalidLicenseKey_Error)
                    .Replace("#x2", logInfo);
            }
            else if (errList.Exists(x => x == "VLx05"))
            {
                // License key expired
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.LicKeyExpired_Error)
                    .Replace("#x2", logInfo);
            }
            else if (errList.Exists(x => x == "VLx09") || errList.Exists(x => x == "SFLx00"))
            {
                // License key update year mismatch
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.LicKeyVersionMismatch_Error)
                    .Replace("#x2", logInfo);
            }
            else if (errList.Exists(x => x == "OLVx02") || errList.Exists(x => x == "LTVx09"))
            {
                // Forbidden license
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.Forbidden_Error)
                    .Replace("#x2", logInfo);
            }
            else if (errList.Exists(x => x == "OLVx15"))
            {
                // Server rejected the request input
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.FailedToReachActivationServer_Error)
                    .Replace("#x2", logInfo);
            }
            else if (errList.Exists(x => x == "OLVx16"))
            {
                // Invalid license key
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.InvalidLicenseKey_Error)
                    .Replace("#x2", logInfo);
            }
            else if (errList.Exists(x => x == "OLVx17"))
            {
                // License key was used in another machine
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.DigitalFingerprintMismatch_Error)
                    .Replace("#x2", logInfo);
            }
            else
            {
                // Failed and the reasons are unknown
                friendlyActivationError = Dictionary.Default.FriendlyActivationError
                    .Replace("#x1", Dictionary.Default.ActivationFailed_Error)
                    .Replace("#x2", logInfo);
            }

            errorLogging.WriteManualErrorToLogFile("Activation failed=" + activationError);

            errList.Clear();
        }
        #endregion

        // Declaring functions class
        Base64 base64 = new Base64();
        CredData credData = new CredData();
        ErrorLogging errorLogging = new ErrorLogging();
        FingerPrint fingerPrint = new FingerPrint();
        Functions functions = new Functions();
        RegistryOperations registryOperations = new RegistryOperations();
        List<string> errList = new List<string>();

        #endregion
    }
}
