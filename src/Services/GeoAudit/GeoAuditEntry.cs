/*
 * Copies one scanner result, turning a null source or location into an empty string and a null or
 * empty value into the lowercase "none" marker.
 */
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services.GeoAudit {
    public class GeoAuditEntry {
        public string Source;
        public string Location;
        public string Value;
        public GeoAuditEntry(string source, string location, string value) {
            Source = source ?? "";
            Location = location ?? "";
            Value = string.IsNullOrEmpty(value) ? AppStrings.GeoAudit_LowercaseNone : value;
        }
    }
}
