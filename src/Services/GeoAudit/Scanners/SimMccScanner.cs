using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the home provider of each mobile broadband interface with netsh mbn and reports its
    /// mobile country code (the first three digits of the provider ID).
    /// </summary>
    public class SimMccScanner : IGeoAuditScanner
    {
        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            try
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.NetworkInterfaceType != NetworkInterfaceType.Wwanpp && nic.NetworkInterfaceType != NetworkInterfaceType.Wwanpp2)
                        continue;
                    // netsh output is localized, so the provider ID is found by its digits, not
                    // by its label.
                    var match = Regex.Match(RunNetsh($"mbn show homeprovider interface=\"{nic.Name}\""), @":\s*(\d{5,6})\s*$", RegexOptions.Multiline);
                    if (match.Success)
                        entries.Add(new GeoAuditEntry("netsh mbn", "netsh mbn show homeprovider: Home provider MCC (carrier)", match.Groups[1].Value[..3]));
                }
            }
            catch { }
            return entries;
        }

        private static string RunNetsh(string arguments)
        {
            var psi = new ProcessStartInfo("netsh.exe", arguments)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using var process = Process.Start(psi);
            if (process is null) return "";
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit(5000);
            return output;
        }
    }
}
