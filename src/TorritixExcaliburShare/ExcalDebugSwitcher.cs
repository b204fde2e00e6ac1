using System;
using Microsoft.Win32;

namespace TorritixExcaliburShare
{
    public static class ExcalDebugSwitcher
    {
        private const string DEBUG_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\Torritix\SOS\Debug";

        /// <summary>
        /// True when the debug switch (registry value DawsBackend) selects the staging back end.
        /// </summary>
        public static bool GetDawsBackendType()
        {
            return string.Equals(Registry.GetValue(DEBUG_KEY, "DawsBackend", null) as string, "Staging", StringComparison.OrdinalIgnoreCase);
        }
    }
}
