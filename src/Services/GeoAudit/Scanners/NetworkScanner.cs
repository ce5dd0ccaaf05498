/*
 * Collects two kinds of names. The description of every network adapter is read on any platform.
 * On Windows only, it also reads the Description of each saved network profile under
 * NetworkList\Profiles. Each part has its own try block, so a failure in one keeps the other's
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Lists the network adapters and, on Windows, the network profiles the machine has joined.
    /// The names feed the network history and VPN adapter lines of the verdict.
    /// </summary>
    public class NetworkScanner : IGeoAuditScanner
    {
        private const string ProfilesKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\NetworkList\Profiles";

        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            try
            {
                // Adapters without a description are skipped.
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                    if (!string.IsNullOrEmpty(nic.Description))
                        entries.Add(new GeoAuditEntry("Network", @"NetworkInterface\Description", nic.Description));
            }
            catch { }

            if (!OperatingSystem.IsWindows())
                return entries;

            try
            {
                using var profiles = Registry.LocalMachine.OpenSubKey(ProfilesKey);
                // A missing Profiles key gives an empty list, so the loop body never runs with a
                // null parent.
                foreach (var guid in profiles?.GetSubKeyNames() ?? [])
                {
                    using var profile = profiles!.OpenSubKey(guid);
                    var description = profile?.GetValue("Description")?.ToString();
                    // Blank descriptions are skipped; the row location includes the profile subkey
                    // name.
                    if (!string.IsNullOrEmpty(description))
                        entries.Add(new GeoAuditEntry("Registry", $@"NetworkList\Profiles\{guid}\Description", description));
                }
            }
            catch { }
            return entries;
        }
    }
}
