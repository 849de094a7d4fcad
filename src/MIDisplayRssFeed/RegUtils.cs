namespace TeltaTro.MelsaNex.MIDisplayRssFeed
{
    using System;

    /// <summary>
    /// Utility methods to work with the registry.
    /// </summary>
    class RegUtils
    {
        /// <summary>
        /// Determine if a registry key exists.
        /// </summary>
        /// <param name="hive_HKLM_or_HKCU">Either "HKLM" or "HKCU"</param>
        /// <param name="registryRoot">Only the subpath (for example "Software\TeltaTro") </param>
        /// <param name="key">The actual key</param>
        public static bool registryValueExists(string hive_HKLM_or_HKCU, string registryRoot, string key)
        {
            Microsoft.Win32.RegistryKey regKey = null;
            // ToUpper makes the hive match case-insensitive, so "hkcu" works too. A null hive
            // throws before any key is opened.
            switch (hive_HKLM_or_HKCU.ToUpper())
            {
                case "HKLM":
                    // OpenSubKey returns null when the subpath is missing, so a missing subpath
                    // reads as "value absent" instead of throwing. It is opened read-only because
                    // nothing is written here.
                    regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryRoot, false);
                    break;
                case "HKCU":
                    regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryRoot, false);
                    break;
                default:
                    throw new System.InvalidOperationException("parameter hive_HKLM_or_HKCU must be either \"HKLM\" or \"HKCU\"");
            }

            bool bRet = false;
            if (regKey != null)
            {
                // GetValue returns null only when the named value is absent, so any stored value
                // counts as existing, even an empty one.
                if (regKey.GetValue(key) != null)
                {
                    bRet = true;
                }
                // Close runs only when the key was opened. If GetValue throws, the handle is not
                // released here.
                regKey.Close();
            }

            return bRet;
        }

        /// <summary>
        /// Create a registry key.
        /// </summary>
        /// <param name="hive_HKLM_or_HKCU">Either "HKLM" or "HKCU"</param>
        /// <param name="registryRoot">Only the subpath (for example "Software\TeltaTro") </param>
        /// <param name="key">The actual key</param>
        /// <param name="value">The actual value to assign</param>
        public static void createRegistryEntry(string hive_HKLM_or_HKCU, string registryRoot, string key, object value)
        {
            Microsoft.Win32.RegistryKey regKey = null;
            switch (hive_HKLM_or_HKCU.ToUpper())
            {
                case "HKLM":
                    // CreateSubKey opens the subpath if it exists and creates any missing levels,
                    // so this also works when the subpath is already there.
                    regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(registryRoot);
                    break;
                case "HKCU":
                    regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registryRoot);
                    break;
                default:
                    throw new System.InvalidOperationException("parameter hive_HKLM_or_HKCU must be either \"HKLM\" or \"HKCU\"");
            }

            if (regKey != null)
            {
                // SetValue overwrites a value of the same name or adds it.
                regKey.SetValue(key, value);
                regKey.Close();
            }
        }

        /// <summary>
        /// Set the value of a registry key.
        /// </summary>
        /// <param name="hive_HKLM_or_HKCU">Either "HKLM" or "HKCU"</param>
        /// <param name="registryRoot">Only the subpath (for example "Software\TeltaTro") </param>
        /// <param name="key">The actual key</param>
        /// <param name="value">The actual value to assign</param>
        public static void setRegistryEntryValue(string hive_HKLM_or_HKCU, string registryRoot, string key, object value)
        {
            Microsoft.Win32.RegistryKey regKey = null;
            switch (hive_HKLM_or_HKCU.ToUpper())
            {
                case "HKLM":
                    // Opened writable because SetValue needs write access. A missing subpath
                    // returns null, and the method then returns without writing anything.
                    regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryRoot, true);
                    break;
                case "HKCU":
                    regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryRoot, true);
                    break;
                default:
                    throw new System.InvalidOperationException("parameter hive_HKLM_or_HKCU must be either \"HKLM\" or \"HKCU\"");
            }

            if (regKey != null)
            {
                regKey.SetValue(key, value);
                regKey.Close();
            }
        }

        /// <summary>
        /// Retrieve the value of a registry key.
        /// </summary>
        /// <param name="hive_HKLM_or_HKCU">Either "HKLM" or "HKCU"</param>
        /// <param name="registryRoot">Only the subpath (for example "Software\TeltaTro") </param>
        /// <param name="key">The actual key</param>
        /// <returns>Returns the key value or null if the key doesn't exist</returns>
        public static object getRegistryEntryValue(string hive_HKLM_or_HKCU, string registryRoot, string key)
        {
            Microsoft.Win32.RegistryKey regKey = null;
            switch (hive_HKLM_or_HKCU.ToUpper())
            {
                case "HKLM":
                    regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryRoot, false);
                    break;
                case "HKCU":
                    regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryRoot, false);
                    break;
                default:
                    throw new System.InvalidOperationException("parameter hive_HKLM_or_HKCU must be either \"HKLM\" or \"HKCU\"");
            }

            Object oRet = null;
            if (regKey != null)
            {
                // A missing value gives null, so a caller cannot tell a missing subpath from a
                // missing value.
                oRet = regKey.GetValue(key);
                regKey.Close();
            }

            return oRet;
        }

        /// <summary>
        /// Retrieves the value of the registry key. It reads first from the HKCU in user's registry. If the key does not exist
        /// it reads the value from the HKLM (in TeltaTro 12.0 the values set in the registry by the installer only go thru the HKLM.
        /// If the key does not exist in HKLM then it uses a default value specified.
        /// </summary>
        /// <param name="regRoot">The root in the registry for the key. For example: "Software\TeltaTro\TeltaTroPro\12.0"</param>
        /// <param name="regRoot64">The root in the registry for the key (in 32-bit nodes under 64-bit systems). For example: "Software\Wow6432Node\TeltaTro\TeltaTroPro\12.0"</param>
        /// <param name="key">The registry key</param>
        /// <param name="defaultValue">The default value that is used if the key is not found in neither the HKCU nor the HKLM.</param>
        public static object initializePreference(string regRoot, string regRoot64, string key, object defaultValue)
        {
            // HKCU wins over HKLM, so a per-user setting always overrides the machine-wide one.
            // The value is read after a separate existence check, which opens the key twice.
            if (registryValueExists("HKCU", regRoot, key))
            {
                return getRegistryEntryValue("HKCU", regRoot, key);
            }

            // values were formerly only placed within the HKLM - but through the wow64 redirect to this
            // point the 32 bit search is now performed in the 'Wow6432Node' within the HKLM, so if
            // this is a 64 bit version of TeltaTro and the debugger is run under Any CPU then the search will fail to find the value.
            // Since the installer is 32 bit the registry values are still placed in 'Software\Teltatro' and not 
            // 'Software\Wow6432Node\Teltatro'
            if (Environment.Is64BitProcess || !Environment.Is64BitOperatingSystem)
            {
                // native TeltaTro - fetch the values from the HKLM
                if (registryValueExists("HKLM", regRoot, key))
                {
                    // Reached for a 64-bit process, or any process on a 32-bit OS, where regRoot
                    // is read as given.
                    return getRegistryEntryValue("HKLM", regRoot, key);
                }
            }
            else
            {
                // TeltaTro running as 32 bit process on 64 bit OS
                if (registryValueExists("HKLM", regRoot64, key))
                {
                    // Only a 32-bit process on a 64-bit OS reads regRoot64, the explicit 32-bit
                    // path the caller supplies.
                    return getRegistryEntryValue("HKLM", regRoot64, key);
                }
            }

            // Returned unchanged and unconverted when neither hive holds the value. Values found
            // in the registry come back as whatever type was stored.
            return defaultValue;
        }

        /// <summary>
        /// Saves the value to the key.
        /// </summary>
        /// <param name="regRoot">The root in the registry for the key. For example: "Software\TeltaTro\TeltaTroPro\12.0"</param>
        /// <param name="key">The registry key</param>
        /// <param name="value">The value to save</param>
        public static void savePreference<T>(string regRoot, string key, T value)
        {
            // If the value doesn't exist in HKCU then it creates it
            if (!registryValueExists("HKCU", regRoot, key))
            {
                // createRegistryEntry is used here because it also builds a missing subpath, which
                // setRegistryEntryValue cannot do. Saves only ever go to HKCU, never HKLM.
                createRegistryEntry("HKCU", regRoot, key, value);
                return;
            }

            // if the value is present in the HKCU then overwrite it - therefore we allow user-specific configurations. 
            setRegistryEntryValue("HKCU", regRoot, key, value);
        }
    }
}
