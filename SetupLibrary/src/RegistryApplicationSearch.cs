/*
 * Gathers installed programs from the uninstall entries under both the local machine and current
 * user hives, reading each hive at both uninstall paths. Only entries whose display name and
 * publisher contain the filters and that record an install location are kept. For each match the
 * result holds the display name and install location.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace SetupLibrary
{
    /// <summary>
    /// 在注册表的卸载信息中查找已安装的程序
    /// </summary>
    public class RegistryApplicationSearch
    {
        /// <summary>
        /// On 64-bit Windows, the second path holds the uninstall entries of 32-bit programs.
        /// </summary>
        private static readonly string[] UninstallKeys =
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        /// <summary>
        /// 查找显示名称与发布者都包含给定文字的程序
        /// </summary>
        public List<ApplicationInfo> SearchInstalledApps(string displayNameFilter, string publisherFilter)
        {
            List<ApplicationInfo> apps = new List<ApplicationInfo>();

            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                foreach (string keyName in UninstallKeys)
                {
                    using (RegistryKey uninstall = root.OpenSubKey(keyName))
                    {
                        // OpenSubKey gives null when the key does not exist, for example when a
                        // hive has no 32-bit node; that hive and path pair is then skipped.
                        if (uninstall == null)
                        {
                            continue;
                        }

                        foreach (string subName in uninstall.GetSubKeyNames())
                        {
                            using (RegistryKey app = uninstall.OpenSubKey(subName))
                            {
                                // If the subkey cannot be opened, app is null and all three values
                                // are null, so Contains rejects the entry. A value stored as a
                                // non-string kind also reads as null through the cast.
                                string displayName = app?.GetValue("DisplayName") as string;
                                string publisher = app?.GetValue("Publisher") as string;
                                string location = app?.GetValue("InstallLocation") as string;

                                // Both filters must match, and an entry with a missing or empty
                                // InstallLocation is left out even when they do.
                                if (Contains(displayName, displayNameFilter) && Contains(publisher, publisherFilter)
                                    && !string.IsNullOrEmpty(location))
                                {
                                    apps.Add(new ApplicationInfo { DisplayName = displayName, InstallLocation = location });
                                }
                            }
                        }
                    }
                }
            }

            return apps;
        }

        /// <summary>
        /// Matching ignores case. For example, value "Mould Helper" with filter "helper" gives
        /// true. A null or empty filter matches any non-null value, but a null value never matches,
        /// even with an empty filter.
        /// </summary>
        private static bool Contains(string value, string filter)
        {
            return value != null && (string.IsNullOrEmpty(filter) || value.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
