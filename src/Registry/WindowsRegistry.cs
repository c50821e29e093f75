/*
 * Reads National Instruments install locations and the VeriStand dev-machine flag from HKLM. It
 * tries the Wow6432Node key first and then the native key. NationalInstrumentsRootKey feeds
 * VeriStandRootKey and NationalInstrumentsShared. GetKeyNameValue turns a null key or a missing
 * value into an empty string. Failures are mostly absorbed: the shared folder falls back to a
 * fixed path, and the root keys fall back to null.
 */
namespace NationalInstruments.VeriStand.Registry
{
    using System;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// Provides registry entries based on version and IsDev.
    /// </summary>
    static class WindowsRegistry
    {
        /// <summary>
        /// Gets the shared installation location.
        /// This function is here instead of in the base class because it must work for all versions.
        /// (Both IsDev = true and false/not present)
        /// </summary>
        internal static string NationalInstrumentsShared
        {
            get
            {
                try
                {
                    using (RegistryKey rootKey = NationalInstrumentsRootKey)
                    using (RegistryKey nisharedFolder = rootKey.OpenSubKey(@"Common\Installer"))
                    {
                        // A null root or subkey surfaces as an exception and lands in the catch.
                        // Trailing backslashes are trimmed, so "C:\NI\Shared\" becomes
                        // "C:\NI\Shared".
                        return GetKeyNameValue(nisharedFolder, "NISHAREDDIR").TrimEnd(new[] { '\\' });
                    }
                }
                catch (Exception)
                {
                    return @"C:\Program Files (x86)\National Instruments\Shared\";
                }
            }
        }

        internal static string VeriStandInstallDir
        {
            get
            {
                using (RegistryKey rootKey = VeriStandRootKey)
                {
                    // Returns an empty string when the VeriStand key is missing.
                    return GetKeyNameValue(rootKey, "InstallDir");
                }
            }
        }

        internal static bool IsDevMachine
        {
            get
            {
                bool isDev = false;

                using (RegistryKey rootKey = VeriStandRootKey)
                {
                    // A missing VeriStand key counts as a dev machine. Otherwise the IsDev value
                    // must equal "true", ignoring case.
                    isDev = (rootKey == null || string.Equals(GetKeyNameValue(rootKey, "IsDev"), "true",
                                 StringComparison.InvariantCultureIgnoreCase));
                }

                return isDev;
            }
        }

        private static RegistryKey VeriStandRootKey
        {
            get
            {
                try
                {
                    using (RegistryKey rootKey = NationalInstrumentsRootKey)
                    {
                        // If the root key is null, this call throws and the catch returns null.
                        // The subkey stays open after the root is disposed.
                        return rootKey.OpenSubKey(@"VeriStand\" + VersionInformation.MajorString);
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /**********************
         * Registry utilities *
         **********************/

        private static RegistryKey NationalInstrumentsRootKey
        {
            get
            {
                try
                {
                    RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\National Instruments");

                    if (k == null)
                    {
                        // Falls back to the native key when the Wow6432Node key is absent.
                        k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\National Instruments");
                    }

                    return k;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        private static string GetKeyNameValue(RegistryKey key, string keyName)
        {
            if (key != null)
            {
                // A value stored as a non-string type makes this cast throw.
                return (string) key.GetValue(keyName) ?? string.Empty;
            }

            return string.Empty;
        }
    }
}
