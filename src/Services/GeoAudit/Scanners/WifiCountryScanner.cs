/*
 * Opens a Native Wifi client and enumerates the wireless interfaces. For each interface it fetches
 * the BSS list the driver holds and walks the information elements of each BSS entry until one
 * holds a Country element. Structures are read at fixed byte offsets in the returned buffers, not
 * through marshalled types. Each interface yields at most one row, the first country code found.
 * The interface list and client handle are released in finally, and each BSS list is freed inside
 * ReadCountry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the 802.11d Country element (ID 7) that nearby access points broadcast, through the
    /// Native Wifi API. Since Windows 11 24H2 the BSS list needs location permission, so it may
    /// come back empty.
    /// </summary>
    public class WifiCountryScanner : IGeoAuditScanner
    {
        private const int InterfaceInfoSize = 532;  // WLAN_INTERFACE_INFO
        private const int BssEntrySize = 360;       // WLAN_BSS_ENTRY
        private const int BssIeOffsetField = 352;   // WLAN_BSS_ENTRY.ulIeOffset, followed by ulIeSize
        /// <summary>
        /// Accepts every BSS type, both infrastructure and independent.
        /// </summary>
        private const int Dot11BssTypeAny = 3;
        private const byte CountryElementId = 7;

        [DllImport("wlanapi.dll")]
        private static extern uint WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanGetNetworkBssList(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, int dot11BssType, bool bSecurityEnabled, IntPtr pReserved, out IntPtr ppWlanBssList);

        [DllImport("wlanapi.dll")]
        private static extern void WlanFreeMemory(IntPtr pMemory);

        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            IntPtr client = IntPtr.Zero, interfaces = IntPtr.Zero;
            try
            {
                // Uses client version 2. Any nonzero result is an error and ends the scan with no
                // rows, while the finally block still releases whatever was opened.
                if (WlanOpenHandle(2, IntPtr.Zero, out _, out client) != 0 || WlanEnumInterfaces(client, IntPtr.Zero, out interfaces) != 0)
                    return entries;
                // WLAN_INTERFACE_INFO_LIST starts with the item count and the current index, four
                // bytes each. Entries therefore begin at offset 8, and each one opens with its
                // interface GUID.
                int count = Marshal.ReadInt32(interfaces);
                for (int i = 0; i < count; i++)
                {
                    var guid = Marshal.PtrToStructure<Guid>(interfaces + 8 + i * InterfaceInfoSize);
                    var country = ReadCountry(client, guid);
                    // The fixed "0x07 IE: " prefix puts the code at characters 9-10, where the
                    // aggregator reads it.
                    if (country != null)
                        entries.Add(new GeoAuditEntry("WLAN API", "WLAN 802.11d Country IE", "0x07 IE: " + country));
                }
            }
            catch { }
            finally
            {
                if (interfaces != IntPtr.Zero) WlanFreeMemory(interfaces);
                if (client != IntPtr.Zero) WlanCloseHandle(client, IntPtr.Zero);
            }
            return entries;
        }

        private static string? ReadCountry(IntPtr client, Guid guid)
        {
            // A null SSID with any BSS type asks for every network seen; on error this interface
            // adds nothing.
            if (WlanGetNetworkBssList(client, ref guid, IntPtr.Zero, Dot11BssTypeAny, false, IntPtr.Zero, out var list) != 0)
                return null;
            try
            {
                // WLAN_BSS_LIST holds the total size and then the item count, so the count sits at
                // offset 4 and entries start at 8.
                int count = Marshal.ReadInt32(list, 4);
                for (int i = 0; i < count; i++)
                {
                    var entry = list + 8 + i * BssEntrySize;
                    var ies = new byte[Marshal.ReadInt32(entry, BssIeOffsetField + 4)];
                    // The IE offset counts from the start of the entry. Example: the bytes
                    // 0,3,a,b,c,7,3,'U','S',x give p=0 (ID 0, skip 5), then p=5 with ID 7 and
                    // length 3. Since p+4=9 fits within 10 bytes, "US" is returned.
                    Marshal.Copy(entry + Marshal.ReadInt32(entry, BssIeOffsetField), ies, 0, ies.Length);
                    // Elements are ID, length, then that many bytes; the Country element starts
                    // with the two-letter code.
                    for (int p = 0; p + 1 < ies.Length; p += 2 + ies[p + 1])
                        if (ies[p] == CountryElementId && ies[p + 1] >= 2 && p + 4 <= ies.Length)
                            return Encoding.ASCII.GetString(ies, p + 2, 2);
                }
            }
            finally { WlanFreeMemory(list); }
            // Also reached when no entry carries a Country element.
            return null;
        }
    }
}
