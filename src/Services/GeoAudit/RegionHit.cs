/*
 * Simple field-only records for geo-audit data. RegionHit holds a country with its level, source
 * and value, while RawEntry holds an observation by source, location and value.
 */
using System.Windows;
using System.Windows.Controls;

namespace FirewallToolkit.Services.GeoAudit
{
    public class RegionHit
    {
        public string Country = "Unknown";
        public string Level = "Unknown";
        public string Source = "Unknown";
        public string Value = "Unknown";
    }

    public class RawEntry
    {
        /// <summary>
        /// Unlike the other fields, Level has no default and stays null until it is set.
        /// </summary>
        public string Level;
        public string Source = "Unknown";
        public string Location = "Unknown";
        public string Value = "Unknown";
    }
}
