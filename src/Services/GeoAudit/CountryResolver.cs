/*
 * Infers an ISO two-letter country code from a single observed setting, and ranks how strongly a
 * setting's source and location point to a place. Resolve upper-cases the location label and uses
 * keywords in it, plus the value's shape, to pick one of many lookup rules over the GeoData
 * tables. Rules run in a fixed order and the first match wins, so reordering them changes results.
 * ClassifyLevel works the same way on the joined source and location. GetCountryName turns a
 * resolved code back into a display name.
 */
using System;
using System.Text.RegularExpressions;

namespace FirewallToolkit.Services.GeoAudit
{
    public static class CountryResolver
    {
        /// <summary>
        /// Returns an upper-case two-letter code, or null when no rule matches. A null location is
        /// treated as "Unknown". The placeholder checks run on the raw value; every later rule uses
        /// the trimmed value.
        /// </summary>
        public static string Resolve(string location, string value)
        {
            if (string.IsNullOrEmpty(value)) return null;
            if (value == "0.0.0.0" || value == "" || value.StartsWith("[fe80")) return null;
            if (value == "Local" || value == "Unknown" || value == "null") return null;

            string loc = (location ?? "Unknown").ToUpperInvariant();
            string val = value.Trim();

            if (loc.Contains("SYSTEM")) return null;

            // IMSI
            if (loc.Contains("IMSI") || loc.Contains("MCC"))
            {
                // Only values that begin with this prefix and are at least 11 characters long are
                // read as an IMSI. Because the first three characters are then digits, the
                // int.Parse below cannot fail.
                if (val.StartsWith("460") && val.Length >= 11)
                {
                    // An IMSI starts with its three-digit mobile country code.
                    if (GeoData.MccToIso2.TryGetValue(int.Parse(val.Substring(0, 3)), out string imsiIso)) return imsiIso;
                }
            }

            // MCC numeric
            if (loc.Contains("MCC") || loc.Contains("MOBILE"))
            {
                // This rule applies only when the whole trimmed value parses as an integer.
                if (int.TryParse(val, out int mcc) && GeoData.MccToIso2.TryGetValue(mcc, out string iso))
                    return iso;
            }

            // ISO2 direct
            if (loc.Contains("ISO") && loc.Contains("COUNTRY") && val.Length == 2 && IsAlpha(val))
                return val.ToUpperInvariant();
            // A bare two-letter value is accepted as a code only under these location keywords, so
            // short words elsewhere are not taken as countries.
            if (val.Length == 2 && IsAlpha(val))
            {
                if (loc.Contains("SIM") || loc.Contains("DEVICE") || loc.Contains("LOCALE") || loc.Contains("REGION") || loc.Contains("WLAN") || loc.Contains("TERRITORY"))
                    return val.ToUpperInvariant();
            }

            // ISO3
            if (val.Length == 3 && IsAlpha(val) && loc.Contains("ISO3") && GeoData.Iso3ToIso2.TryGetValue(val.ToUpperInvariant(), out string iso3))
                return iso3;

            // Phone E.164
            if (loc.Contains("PHONE") || loc.Contains("COUNTRY"))
            {
                // int.TryParse accepts a leading sign, so "+44" is looked up as 44.
                if (int.TryParse(val, out int phone) && GeoData.PhoneToIso2.TryGetValue(phone, out string phoneIso))
                    return phoneIso;
            }

            // GeoId
            if (loc.Contains("GEOID") || loc.Contains("LOCATION") || (loc.Contains("NETWORK") && !loc.Contains("METERED")) || (loc.Contains("COUNTRY") && loc.Contains("NETWORK")))
            {
                // A NETWORK location counts here unless it also says METERED.
                if (int.TryParse(val, out int gid) && GeoData.GeoIdToIso2.TryGetValue(gid, out string gidIso))
                    return gidIso;
            }

            // Currency
            if (loc.Contains("CURRENCY") || loc.Contains("BILLING") || loc.Contains("BUY"))
            {
                // Currency codes are matched upper-cased, so "eur" and "EUR" resolve alike.
                string cur = val.ToUpperInvariant();
                if (cur.Length == 3 && IsAlpha(cur) && GeoData.CurrencyToIso2.TryGetValue(cur, out string curIso))
                    return curIso;
            }

            // Timezone
            if (val.Contains('/') || val.Contains("UTC"))
            {
                // An exact key match is tried first. The loop below then returns the first key
                // found anywhere inside the value, in the table's enumeration order.
                if (GeoData.TimeZoneToIso2.TryGetValue(val, out string tzIso))
                    return tzIso;
                foreach (var kv in GeoData.TimeZoneToIso2)
                {
                    if (val.Contains(kv.Key))
                        return kv.Value;
                }
            }

            // DateFormat
            if (loc.Contains("DATEFORMAT") && val.Contains('d') && val.Contains('M') && val.Contains('y'))
            {
                if (GeoData.DateFormatToIso2.TryGetValue(val, out string dfIso))
                    return dfIso;
            }

            // DNS
            if (loc.Contains("DNS"))
            {
                // Any DNS location ends resolution here, so later rules are never tried for it.
                if (val == "8.8.8.8") return "US";
                return null;
            }
            // As with DNS, any other NTP value returns null at once, without trying later rules.
            if (loc.Contains("NTP"))
            {
                if (val == "time.windows.com") return "US";
                if (val == "ntp.ubuntu.com") return "GB";
                return null;
            }

            if (val.Contains("ENGINE") || val.Contains("SETTINGS"))
            {
                // Matching ignores case, so "-apiDE:" yields "DE".
                var m = Regex.Match(val, @"-api([a-z]{2}):", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    string code = m.Groups[1].Value.ToUpperInvariant();
                    // The captured group is two letters; "US" is not taken as a country here.
                    if (code != "US") return code;
                }
            }

            // TLD
            if (val.Contains('.'))
            {
                // The value is lower-cased before the search. A key counts only if it ends the
                // value or is followed by '/', ':', space, '|' or '?', so a key that is merely a
                // prefix of a longer host label is skipped.
                string lower = val.ToLowerInvariant();
                foreach (var kv in GeoData.TldToIso2)
                {
                    int idx = lower.IndexOf(kv.Key);
                    if (idx >= 0)
                    {
                        int after = idx + kv.Key.Length;
                        if (after >= lower.Length || lower[after] == '/' || lower[after] == ':' || lower[after] == ' ' || lower[after] == '|' || lower[after] == '?')
                            return kv.Value;
                    }
                }
            }

            // Country names
            if (loc.Contains("COUNTRY") || loc.Contains("OBSERVATION") || loc.Contains("CODE"))
            {
                // The lookup uses the trimmed value as it stands, with no change of case.
                if (GeoData.CountryNameToIso2.TryGetValue(val, out string cnIso))
                    return cnIso;
            }

            // Locale
            if (loc.Contains("LOCALE") || loc.Contains("KEYBOARD") || loc.Contains("REGION") || loc.Contains("CULTURE") || loc.Contains("WLAN"))
            {
                // For example, "en_US.UTF-8" yields "US".
                string localeCountry = ParseLocaleCountry(val);
                if (localeCountry != null) return localeCountry;
            }

            // IANA timezone
            if (loc.Contains("ACTIVE") || loc.Contains("WLAN"))
            {
                if (GeoData.IanaTimezoneToIso2.TryGetValue(val, out string ianaIso))
                    return ianaIso;
            }

            // WLAN
            if (val.Contains("mccmnc"))
            {
                // The mobile country code is the first three digits after the "mccmnc" marker.
                int mccIdx = val.IndexOf("mccmnc");
                // The search starts six characters past the marker, the length of "mccmnc", and
                // takes the first run of three digits.
                if (mccIdx >= 0)
                {
                    var mcc = Regex.Match(val.Substring(mccIdx + 6), @"\d{3}");
                    if (mcc.Success && GeoData.MccToIso2.TryGetValue(int.Parse(mcc.Value), out string wlanIso)) return wlanIso;
                }
            }

            // The last two characters are returned only if they are letters and appear as a value
            // somewhere in the GeoId table. For example, "abcdFR" yields "FR" if "FR" is present.
            if (loc.Contains("ANDROID") || loc.Contains("REDTAIL") || loc.Contains("SIM2"))
            {
                if (val.Length >= 4)
                {
                    string tail = val.Substring(val.Length - 2).ToUpperInvariant();
                    if (IsAlpha(tail))
                    {
                        foreach (var kv in GeoData.GeoIdToIso2)
                        {
                            if (kv.Value == tail) return tail;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first tier whose keyword appears in the joined text, so earlier tiers take
        /// priority. For example, "Registry" with "TimeZoneKeyName" matches nothing until the
        /// TIMEZONE tier. A null argument joins as an empty string.
        /// </summary>
        public static string ClassifyLevel(string source, string location)
        {
            string ctx = (source + " " + location).ToUpperInvariant();
            if (ctx.Contains("GPS") || ctx.Contains("LOCATION") && !ctx.Contains("GEOID")) return "GPS";
            if (ctx.Contains("MNC") || ctx.Contains("CELL") || ctx.Contains("COUNTRY") || ctx.Contains("GEOID") || ctx.Contains("PCELL") || ctx.Contains("LAC") || ctx.Contains("CULTURE") || ctx.Contains("CID") || ctx.Contains("ESN") || ctx.Contains("IMEI") || ctx.Contains("ICCID") || ctx.Contains("SIGNAL")) return "High";
            if (ctx.Contains("SUBSCRIBER") || ctx.Contains("PUM") || ctx.Contains("RMNET") || ctx.Contains("METERED") || ctx.Contains("GEOID") || ctx.Contains("NETWORK") || ctx.Contains("COUNTRY") || ctx.Contains("PHONE") || ctx.Contains("DNS") || ctx.Contains("CURRENCY") || ctx.Contains("CARRIER") || ctx.Contains("DATEFORMAT") || ctx.Contains("IP") || ctx.Contains("GEO") || ctx.Contains("TELECOM") || ctx.Contains("TAX") || ctx.Contains("RECOVERY") || ctx.Contains("MAP") || ctx.Contains("ROUTE") || ctx.Contains("WIFI") || ctx.Contains("SSID") || ctx.Contains("WLAN") || ctx.Contains("PROXY")) return "Medium";
            if (ctx.Contains("TIMEZONE") || ctx.Contains("TZ") || ctx.Contains("ZONEINFO") || ctx.Contains("DST") || ctx.Contains("OFFSET") || ctx.Contains("CLOCK")) return "TIMEZONE";
            if (ctx.Contains("TELEMETRY") || ctx.Contains("NMEA")) return "TELEMETRY";
            if (ctx.Contains("TELEPHONY") || ctx.Contains("LANGUAGE") || ctx.Contains("ICC") || ctx.Contains("SUBSCRIPTION") || ctx.Contains("APN") || ctx.Contains("OPERATOR") || ctx.Contains("SPN") || ctx.Contains("IMSI") || ctx.Contains("MCC") || ctx.Contains("ISO") || ctx.Contains("HPLMN") || ctx.Contains("MCC") || ctx.Contains("ROAMING") || ctx.Contains("PLMN")) return "TELEPHONY";
            if (ctx.Contains("HARDWARE") || ctx.Contains("BIOS") || ctx.Contains("SMBIOS") || ctx.Contains("FIRMWARE")) return "DEVICE";
            if (ctx.Contains("BROWSER") || ctx.Contains("CHROME") || ctx.Contains("MSEDGE") || ctx.Contains("BING") || ctx.Contains("FIREFOX")) return "BROWSER";
            // APP is checked only after every named tier, and defaults to High when neither
            // CELLULAR nor TIMEZONE is present.
            if (ctx.Contains("APP"))
            {
                if (ctx.Contains("CELLULAR")) return "TELEPHONY";
                if (ctx.Contains("TIMEZONE")) return "TIMEZONE";
                return "High";
            }
            return "Low";
        }

        /// <summary>
        /// Empty input gives "Unknown". A code missing from the table is returned unchanged.
        /// </summary>
        public static string GetCountryName(string iso2)
        {
            if (string.IsNullOrEmpty(iso2)) return "Unknown";
            if (GeoData.Iso2ToCountryName.TryGetValue(iso2, out string name))
                return name;
            return iso2;
        }

        /// <summary>
        /// Text from the first '.' onward is dropped, and the rest is split on '-' and '_'. The
        /// first tag is skipped, and the last later tag of two letters wins. For example,
        /// "zh-Hant-TW" yields "TW". Returns null if no such tag exists.
        /// </summary>
        private static string ParseLocaleCountry(string val)
        {
            string loc = val;
            int dotIdx = loc.IndexOf('.');
            if (dotIdx > 0) loc = loc.Substring(0, dotIdx);
            string[] tags = loc.Split(new char[] { '-', '_' });
            string found = null;
            for (int i = 1; i < tags.Length; i++)
            {
                string tag = tags[i];
                if (tag.Length == 2 && IsAlpha(tag))
                {
                    found = tag.ToUpperInvariant();
                }
            }
            return found;
        }

        /// <summary>
        /// Only ASCII letters count. An empty string passes.
        /// </summary>
        private static bool IsAlpha(string s)
        {
            foreach (char c in s)
            {
                if (!((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))) return false;
            }
            return true;
        }
    }
}
