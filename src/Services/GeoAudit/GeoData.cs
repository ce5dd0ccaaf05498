/*
 * Maps locale and network indicators to uppercase two-letter country codes through fixed lookup
 * tables, and maps a subset of those codes back to English names through Iso2ToCountryName. No
 * method is declared, so callers read the const date patterns and index the static tables
 * directly. The tables are built once when the type initializes and are then shared by every
 * caller in the process. Matching is exact because each collection uses the default comparer for
 * its key type, so string keys are case-sensitive and must agree character for character.
 */
namespace FirewallToolkit.Services.GeoAudit;

/// <summary>
/// The readonly modifier on each field stops the table reference from being replaced but not its
/// contents. An Add, Remove or indexer write from any caller therefore changes the table for every
/// other caller. Neither Dictionary nor HashSet supports writes running alongside reads on other
/// threads.
/// </summary>
public static class GeoData
{
    /// <summary>
    /// Patterns use .NET custom format syntax: single M or d prints a month or day of 1 as 1, while
    /// MM or dd prints it as 01. Consts are copied into calling assemblies at compile time, so
    /// changing a value means recompiling those callers. Five of the seven constants are keys in
    /// DateFormatToIso2. DateFormatMdY and DateFormatYmd use single-letter month and day and have
    /// no entry there.
    /// </summary>
    public const string DateFormatMdY = "M/d/yyyy";
    public const string DateFormatDmY = "dd/MM/yyyy";
    public const string DateFormatYmd = "yyyy/M/d";
    /// <summary>
    /// The spaces after each dot belong to the pattern, and they must be kept for the string to
    /// equal its "d. M. yyyy" key in DateFormatToIso2, which yields CZ.
    /// </summary>
    public const string DateFormatCzech = "d. M. yyyy";
    public const string DateFormatDmYDot = "dd.MM.yyyy";
    public const string DateFormatJapan = "yyyy/MM/dd";
    public const string DateFormatSweden = "yyyy-MM-dd";

    /// <summary>
    /// Keys are integers with gaps, starting at 2 with no entry for 13 or 15, and the initializer
    /// lists some out of numeric order, for example 165 before 157. Order has no effect on lookups,
    /// and a Dictionary's enumeration order is not something to rely on. A duplicate key in any
    /// Dictionary initializer here makes Add throw during type initialization, after which every
    /// access to GeoData throws TypeInitializationException. Values such as AG, IO, SJ and PN have
    /// no entry in Iso2ToCountryName, so a chained name lookup can miss.
    /// </summary>
    public static readonly Dictionary<int, string> GeoIdToIso2 = new()
    {
        { 2, "AG" }, { 3, "AF" }, { 4, "DZ" }, { 5, "AZ" }, { 6, "AL" }, { 7, "AM" }, { 8, "AD" }, { 9, "AO" }, { 10, "AS" }, { 11, "AR" }, { 12, "AU" }, { 14, "AT" }, { 17, "BH" }, { 18, "BB" }, { 19, "BW" }, { 20, "BM" }, { 21, "BE" }, { 22, "BS" }, { 23, "BD" }, { 24, "BZ" }, { 25, "BA" }, { 26, "BO" }, { 27, "MM" }, { 28, "BJ" }, { 29, "BY" }, { 30, "SB" }, { 32, "BR" }, { 34, "BT" }, { 35, "BG" }, { 37, "BN" }, { 38, "BI" }, { 39, "CA" }, { 40, "KH" }, { 41, "TD" }, { 42, "LK" }, { 43, "CG" }, { 44, "CD" }, { 45, "CN" }, { 46, "CL" }, { 49, "CM" }, { 50, "KM" }, { 51, "CO" }, { 54, "CR" }, { 55, "CF" }, { 56, "CU" }, { 57, "CV" }, { 59, "CY" }, { 61, "DK" }, { 62, "DJ" }, { 63, "DM" }, { 65, "DO" }, { 66, "EC" }, { 67, "EG" }, { 68, "IE" }, { 69, "GQ" }, { 70, "EE" }, { 71, "ER" }, { 72, "SV" }, { 73, "ET" }, { 75, "CZ" }, { 77, "FI" }, { 78, "FJ" }, { 80, "FM" }, { 84, "FR" }, { 86, "GM" }, { 87, "GA" }, { 88, "GE" }, { 89, "GH" }, { 90, "GI" }, { 91, "GD" }, { 93, "GL" }, { 94, "DE" }, { 98, "GR" }, { 99, "GT" }, { 100, "GN" }, { 101, "GY" }, { 103, "HT" }, { 104, "HK" }, { 106, "HN" }, { 108, "HR" }, { 109, "HU" }, { 110, "IS" }, { 111, "ID" }, { 113, "IN" }, { 114, "IO" }, { 116, "IR" }, { 117, "IL" }, { 118, "IT" }, { 119, "CI" }, { 121, "IQ" }, { 122, "JP" }, { 124, "JM" }, { 125, "SJ" }, { 126, "JO" }, { 129, "KE" }, { 130, "KG" }, { 131, "KP" }, { 133, "KI" }, { 134, "KR" }, { 136, "KW" }, { 137, "KZ" }, { 138, "LA" }, { 139, "LB" }, { 140, "LV" }, { 141, "LT" }, { 142, "LR" }, { 143, "SK" }, { 145, "LI" }, { 146, "LS" }, { 147, "LU" }, { 148, "LY" }, { 149, "MG" }, { 156, "MW" }, { 165, "MV" }, { 157, "ML" }, { 163, "MT" }, { 159, "MA" }, { 160, "MU" }, { 162, "MR" }, { 166, "MX" }, { 167, "MY" }, { 168, "MZ" }, { 173, "NE" }, { 174, "VU" }, { 175, "NG" }, { 176, "NL" }, { 177, "NO" }, { 178, "NP" }, { 180, "NR" }, { 181, "SR" }, { 182, "NI" }, { 183, "NZ" }, { 184, "PS" }, { 339, "PN" }, { 164, "OM" }, { 190, "PK" }, { 192, "PA" }, { 194, "PG" }, { 187, "PE" }, { 201, "PH" }, { 191, "PL" }, { 193, "PT" }, { 195, "PW" }, { 196, "GW" }, { 197, "QA" }, { 198, "RE" }, { 199, "MH" }, { 200, "RO" }, { 203, "RU" }, { 204, "RW" }, { 205, "SA" }, { 206, "PM" }, { 207, "KN" }, { 208, "SC" }, { 209, "ZA" }, { 210, "SN" }, { 212, "SI" }, { 213, "SL" }, { 214, "SM" }, { 215, "SG" }, { 216, "SO" }, { 217, "ES" }, { 218, "LC" }, { 219, "SD" }, { 222, "SY" }, { 223, "CH" }, { 224, "AE" }, { 225, "TT" }, { 227, "TH" }, { 228, "TJ" }, { 231, "TO" }, { 232, "TG" }, { 234, "TN" }, { 235, "TR" }, { 236, "TV" }, { 237, "TW" }, { 238, "TM" }, { 239, "TZ" }, { 240, "UG" }, { 241, "UA" }, { 242, "GB" }, { 244, "US" }, { 245, "BF" }, { 246, "UY" }, { 247, "UZ" }, { 249, "VE" }, { 251, "VN" }, { 252, "VI" }, { 253, "VA" }, { 260, "SZ" }, { 261, "YE" }, { 263, "ZM" }, { 264, "ZW" }
    };

    /// <summary>
    /// The key set is prefix-free: no key's digits begin another key. Matching the leading one, two
    /// or three digits therefore gives at most one hit in whatever order the lengths are tried. For
    /// digits starting "380", "3" and "38" miss and "380" yields UA. Key 1 yields US and no key
    /// yields CA; key 7 yields RU and no key yields KZ. Keys are int, so a plus sign or other
    /// leading characters must be removed before parsing.
    /// </summary>
    public static readonly Dictionary<int, string> PhoneToIso2 = new()
    {
        { 1, "US" }, { 7, "RU" }, { 20, "EG" }, { 27, "ZA" }, { 30, "GR" }, { 31, "NL" }, { 32, "BE" }, { 33, "FR" }, { 34, "ES" }, { 36, "HU" }, { 39, "IT" }, { 40, "RO" }, { 41, "CH" }, { 43, "AT" }, { 44, "GB" }, { 45, "DK" }, { 46, "SE" }, { 47, "NO" }, { 48, "PL" }, { 49, "DE" }, { 51, "PE" }, { 52, "MX" }, { 53, "CU" }, { 54, "AR" }, { 55, "BR" }, { 56, "CL" }, { 57, "CO" }, { 58, "VE" }, { 60, "MY" }, { 61, "AU" }, { 62, "ID" }, { 63, "PH" }, { 64, "NZ" }, { 65, "SG" }, { 66, "TH" }, { 81, "JP" }, { 82, "KR" }, { 84, "VN" }, { 86, "CN" }, { 90, "TR" }, { 91, "IN" }, { 92, "PK" }, { 93, "AF" }, { 94, "LK" }, { 95, "MM" }, { 98, "IR" }, { 212, "MA" }, { 213, "DZ" }, { 216, "TN" }, { 218, "LY" }, { 220, "GM" }, { 221, "SN" }, { 234, "NG" }, { 254, "KE" }, { 255, "TZ" }, { 256, "UG" }, { 260, "ZM" }, { 263, "ZW" }, { 351, "PT" }, { 352, "LU" }, { 353, "IE" }, { 354, "IS" }, { 355, "AL" }, { 358, "FI" }, { 370, "LT" }, { 371, "LV" }, { 372, "EE" }, { 373, "MD" }, { 374, "AM" }, { 375, "BY" }, { 376, "AD" }, { 380, "UA" }, { 381, "RS" }, { 385, "HR" }, { 386, "SI" }, { 387, "BA" }, { 389, "MK" }, { 420, "CZ" }, { 421, "SK" }, { 599, "CW" }, { 852, "HK" }, { 853, "MO" }, { 855, "KH" }, { 856, "LA" }, { 880, "BD" }, { 886, "TW" }, { 960, "MV" }, { 961, "LB" }, { 962, "JO" }, { 963, "SY" }, { 964, "IQ" }, { 965, "KW" }, { 966, "SA" }, { 967, "YE" }, { 968, "OM" }, { 971, "AE" }, { 972, "IL" }, { 973, "BH" }, { 974, "QA" }, { 975, "BT" }, { 976, "MN" }, { 977, "NP" }, { 992, "TJ" }, { 993, "TM" }, { 994, "AZ" }, { 995, "GE" }, { 996, "KG" }, { 998, "UZ" }
    };

    /// <summary>
    /// Keys are uppercase three-letter codes, so "usd" misses where "USD" yields US. Each key maps
    /// to exactly one country, and no EUR key is present. A currency shared by several countries
    /// therefore cannot be resolved here.
    /// </summary>
    public static readonly Dictionary<string, string> CurrencyToIso2 = new()
    {
        { "RUB", "RU" }, { "USD", "US" }, { "GBP", "GB" }, { "CHF", "CH" }, { "SEK", "SE" }, { "NOK", "NO" }, { "DKK", "DK" }, { "PLN", "PL" }, { "CZK", "CZ" }, { "HUF", "HU" }, { "RON", "RO" }, { "BGN", "BG" }, { "RSD", "RS" }, { "BAM", "BA" }, { "HRK", "HR" }, { "UAH", "UA" }, { "BYN", "BY" }, { "KZT", "KZ" }, { "GEL", "GE" }, { "AMD", "AM" }, { "AZN", "AZ" }, { "MDL", "MD" }, { "TRY", "TR" }, { "ILS", "IL" }, { "SAR", "SA" }, { "AED", "AE" }, { "QAR", "QA" }, { "KWD", "KW" }, { "BHD", "BH" }, { "OMR", "OM" }, { "JOD", "JO" }, { "EGP", "EG" }, { "ZAR", "ZA" }, { "NGN", "NG" }, { "KES", "KE" }, { "JPY", "JP" }, { "CNY", "CN" }, { "KRW", "KR" }, { "TWD", "TW" }, { "HKD", "HK" }, { "SGD", "SG" }, { "THB", "TH" }, { "VND", "VN" }, { "MYR", "MY" }, { "IDR", "ID" }, { "PHP", "PH" }, { "INR", "IN" }, { "PKR", "PK" }, { "BDT", "BD" }, { "LKR", "LK" }, { "NPR", "NP" }, { "MMK", "MM" }, { "BRL", "BR" }, { "MXN", "MX" }, { "ARS", "AR" }, { "CLP", "CL" }, { "COP", "CO" }, { "PEN", "PE" }, { "UYU", "UY" }, { "VES", "VE" }, { "CAD", "CA" }, { "AUD", "AU" }, { "NZD", "NZ" }
    };

    /// <summary>
    /// Many keys share a value: eighteen map to RU and four map to US. The table cannot be inverted
    /// into a value-keyed dictionary without collisions. Near-identical spellings resolve
    /// differently: "Central European Standard Time" gives PL, "Central Europe Standard Time" gives
    /// HU, and "Arab", "Arabian" and "Arabic Standard Time" give SA, AE and IQ. "Central Standard
    /// Time (Mexico)" is a separate key from "Central Standard Time", so the parenthesized suffix
    /// must be kept to get MX.
    /// </summary>
    public static readonly Dictionary<string, string> TimeZoneToIso2 = new()
    {
        { "Russian Standard Time", "RU" }, { "Belarus Standard Time", "BY" }, { "Kaliningrad Standard Time", "RU" }, { "Volgograd Standard Time", "RU" }, { "Astrakhan Standard Time", "RU" }, { "Saratov Standard Time", "RU" }, { "Russia Time Zone 3", "RU" }, { "Ekaterinburg Standard Time", "RU" }, { "Omsk Standard Time", "RU" }, { "N. Central Asia Standard Time", "RU" }, { "Altai Standard Time", "RU" }, { "Tomsk Standard Time", "RU" }, { "North Asia Standard Time", "RU" }, { "North Asia East Standard Time", "RU" }, { "Yakutsk Standard Time", "RU" }, { "Transbaikal Standard Time", "RU" }, { "Vladivostok Standard Time", "RU" }, { "Magadan Standard Time", "RU" }, { "Sakhalin Standard Time", "RU" }, { "Caucasus Standard Time", "AM" }, { "Georgian Standard Time", "GE" }, { "Azerbaijan Standard Time", "AZ" }, { "W. Europe Standard Time", "DE" }, { "Central European Standard Time", "PL" }, { "Central Europe Standard Time", "HU" }, { "FLE Standard Time", "FI" }, { "E. Europe Standard Time", "MD" }, { "GTB Standard Time", "GR" }, { "GMT Standard Time", "GB" }, { "Romance Standard Time", "FR" }, { "Eastern Standard Time", "US" }, { "Central Standard Time", "US" }, { "Mountain Standard Time", "US" }, { "Pacific Standard Time", "US" }, { "China Standard Time", "CN" }, { "Tokyo Standard Time", "JP" }, { "Korea Standard Time", "KR" }, { "Taipei Standard Time", "TW" }, { "India Standard Time", "IN" }, { "Iran Standard Time", "IR" }, { "Israel Standard Time", "IL" }, { "Turkey Standard Time", "TR" }, { "Arab Standard Time", "SA" }, { "Arabian Standard Time", "AE" }, { "Arabic Standard Time", "IQ" }, { "Egypt Standard Time", "EG" }, { "South Africa Standard Time", "ZA" }, { "E. South America Standard Time", "BR" }, { "Argentina Standard Time", "AR" }, { "Central Standard Time (Mexico)", "MX" }, { "AUS Eastern Standard Time", "AU" }, { "New Zealand Standard Time", "NZ" }, { "SE Asia Standard Time", "TH" }, { "Singapore Standard Time", "SG" }
    };

    /// <summary>
    /// Keys are whole pattern strings compared exactly, so the separator alone decides the result.
    /// "dd.MM.yyyy" gives DE, "dd-MM-yyyy" gives NL and "dd/MM/yyyy" gives GB. A pattern using
    /// single-letter month or day, such as DateFormatMdY, matches none of these keys.
    /// </summary>
    public static readonly Dictionary<string, string> DateFormatToIso2 = new()
    {
        { "dd.MM.yyyy", "DE" }, { "dd/MM/yyyy", "GB" }, { "MM/dd/yyyy", "US" }, { "yyyy-MM-dd", "SE" }, { "yyyy/MM/dd", "JP" }, { "d. M. yyyy", "CZ" }, { "dd-MM-yyyy", "NL" }
    };

    /// <summary>
    /// Keys are uppercase three-letter codes and every value is a two-letter code, so "deu" misses
    /// while "DEU" yields DE. Only some results have a display name. "AGO" yields AO, which has no
    /// entry in Iso2ToCountryName.
    /// </summary>
    public static readonly Dictionary<string, string> Iso3ToIso2 = new()
    {
        { "AFG", "AF" }, { "ALB", "AL" }, { "DZA", "DZ" }, { "AND", "AD" }, { "AGO", "AO" }, { "ARG", "AR" }, { "ARM", "AM" }, { "AUS", "AU" }, { "AUT", "AT" }, { "AZE", "AZ" }, { "BHS", "BS" }, { "BHR", "BH" }, { "BGD", "BD" }, { "BRB", "BB" }, { "BLR", "BY" }, { "BEL", "BE" }, { "BLZ", "BZ" }, { "BEN", "BJ" }, { "BTN", "BT" }, { "BOL", "BO" }, { "BIH", "BA" }, { "BWA", "BW" }, { "BRA", "BR" }, { "BRN", "BN" }, { "BGR", "BG" }, { "BFA", "BF" }, { "BDI", "BI" }, { "KHM", "KH" }, { "CMR", "CM" }, { "CAN", "CA" }, { "CPV", "CV" }, { "CAF", "CF" }, { "TCD", "TD" }, { "CHL", "CL" }, { "CHN", "CN" }, { "COL", "CO" }, { "COM", "KM" }, { "COG", "CG" }, { "COD", "CD" }, { "CRI", "CR" }, { "CIV", "CI" }, { "HRV", "HR" }, { "CUB", "CU" }, { "CYP", "CY" }, { "CZE", "CZ" }, { "DNK", "DK" }, { "DJI", "DJ" }, { "DMA", "DM" }, { "DOM", "DO" }, { "ECU", "EC" }, { "EGY", "EG" }, { "SLV", "SV" }, { "GNQ", "GQ" }, { "ERI", "ER" }, { "EST", "EE" }, { "ETH", "ET" }, { "FJI", "FJ" }, { "FIN", "FI" }, { "FRA", "FR" }, { "GAB", "GA" }, { "GMB", "GM" }, { "GEO", "GE" }, { "DEU", "DE" }, { "GHA", "GH" }, { "GRC", "GR" }, { "GRL", "GL" }, { "GRD", "GD" }, { "GTM", "GT" }, { "GIN", "GN" }, { "GNB", "GW" }, { "GUY", "GY" }, { "HTI", "HT" }, { "HND", "HN" }, { "HKG", "HK" }, { "HUN", "HU" }, { "ISL", "IS" }, { "IND", "IN" }, { "IDN", "ID" }, { "IRN", "IR" }, { "IRQ", "IQ" }, { "IRL", "IE" }, { "ISR", "IL" }, { "ITA", "IT" }, { "JAM", "JM" }, { "JPN", "JP" }, { "JOR", "JO" }, { "KAZ", "KZ" }, { "KEN", "KE" }, { "KIR", "KI" }, { "PRK", "KP" }, { "KOR", "KR" }, { "KWT", "KW" }, { "KGZ", "KG" }, { "LAO", "LA" }, { "LVA", "LV" }, { "LBN", "LB" }, { "LSO", "LS" }, { "LBR", "LR" }, { "LBY", "LY" }, { "LIE", "LI" }, { "LTU", "LT" }, { "LUX", "LU" }, { "MKD", "MK" }, { "MDG", "MG" }, { "MWI", "MW" }, { "MYS", "MY" }, { "MDV", "MV" }, { "MLI", "ML" }, { "MLT", "MT" }, { "MHL", "MH" }, { "MRT", "MR" }, { "MUS", "MU" }, { "MEX", "MX" }, { "FSM", "FM" }, { "MDA", "MD" }, { "MNG", "MN" }, { "MAR", "MA" }, { "MOZ", "MZ" }, { "MMR", "MM" }, { "NAM", "NA" }, { "NRU", "NR" }, { "NPL", "NP" }, { "NLD", "NL" }, { "NZL", "NZ" }, { "NIC", "NI" }, { "NER", "NE" }, { "NGA", "NG" }, { "NOR", "NO" }, { "OMN", "OM" }, { "PAK", "PK" }, { "PLW", "PW" }, { "PAN", "PA" }, { "PNG", "PG" }, { "PRY", "PY" }, { "PER", "PE" }, { "PHL", "PH" }, { "POL", "PL" }, { "PRT", "PT" }, { "QAT", "QA" }, { "ROU", "RO" }, { "RUS", "RU" }, { "RWA", "RW" }, { "SAU", "SA" }, { "SEN", "SN" }, { "SRB", "RS" }, { "SYC", "SC" }, { "SLE", "SL" }, { "SGP", "SG" }, { "SVK", "SK" }, { "SVN", "SI" }, { "SLB", "SB" }, { "SOM", "SO" }, { "ZAF", "ZA" }, { "ESP", "ES" }, { "LKA", "LK" }, { "SDN", "SD" }, { "SUR", "SR" }, { "SWZ", "SZ" }, { "SWE", "SE" }, { "CHE", "CH" }, { "SYR", "SY" }, { "TWN", "TW" }, { "TJK", "TJ" }, { "TZA", "TZ" }, { "THA", "TH" }, { "TGO", "TG" }, { "TON", "TO" }, { "TTO", "TT" }, { "TUN", "TN" }, { "TUR", "TR" }, { "TKM", "TM" }, { "TUV", "TV" }, { "UGA", "UG" }, { "UKR", "UA" }, { "ARE", "AE" }, { "GBR", "GB" }, { "USA", "US" }, { "URY", "UY" }, { "UZB", "UZ" }, { "VUT", "VU" }, { "VEN", "VE" }, { "VNM", "VN" }, { "YEM", "YE" }, { "ZMB", "ZM" }, { "ZWE", "ZW" }
    };

    /// <summary>
    /// English and Cyrillic names map to the same code, and TR has two English keys, "Turkey" and
    /// "Türkiye". Comparison is ordinal, so "russia" misses. "Türkiye" only matches if its ü uses
    /// the same Unicode composition as the key. Names do not round-trip through Iso2ToCountryName:
    /// US maps to "USA", but this table's Latin key is "United States" and has no "USA" key. "Czech
    /// Republic" does round-trip, to CZ and back.
    /// </summary>
    public static readonly Dictionary<string, string> CountryNameToIso2 = new()
    {
        { "Russia", "RU" }, { "Россия", "RU" }, { "Germany", "DE" }, { "Германия", "DE" }, { "France", "FR" }, { "Франция", "FR" }, { "Italy", "IT" }, { "Италия", "IT" }, { "Spain", "ES" }, { "Испания", "ES" }, { "United Kingdom", "GB" }, { "Великобритания", "GB" }, { "United States", "US" }, { "США", "US" }, { "Ukraine", "UA" }, { "Украина", "UA" }, { "Belarus", "BY" }, { "Беларусь", "BY" }, { "Kazakhstan", "KZ" }, { "Казахстан", "KZ" }, { "Poland", "PL" }, { "Польша", "PL" }, { "Czech Republic", "CZ" }, { "Чехия", "CZ" }, { "Turkey", "TR" }, { "Türkiye", "TR" }, { "Турция", "TR" }, { "China", "CN" }, { "Китай", "CN" }, { "Japan", "JP" }, { "Япония", "JP" }, { "South Korea", "KR" }, { "Южная Корея", "KR" }, { "India", "IN" }, { "Индия", "IN" }, { "Brazil", "BR" }, { "Бразилия", "BR" }, { "Australia", "AU" }, { "Австралия", "AU" }, { "Canada", "CA" }, { "Канада", "CA" }, { "Mexico", "MX" }, { "Мексика", "MX" }, { "Argentina", "AR" }, { "Аргентина", "AR" }, { "Egypt", "EG" }, { "Египет", "EG" }, { "Israel", "IL" }, { "Израиль", "IL" }, { "Netherlands", "NL" }, { "Нидерланды", "NL" }, { "Belgium", "BE" }, { "Бельгия", "BE" }, { "Switzerland", "CH" }, { "Швейцария", "CH" }, { "Austria", "AT" }, { "Австрия", "AT" }, { "Sweden", "SE" }, { "Швеция", "SE" }, { "Norway", "NO" }, { "Норвегия", "NO" }, { "Denmark", "DK" }, { "Дания", "DK" }, { "Finland", "FI" }, { "Финляндия", "FI" }, { "Portugal", "PT" }, { "Португалия", "PT" }, { "Ireland", "IE" }, { "Ирландия", "IE" }, { "Romania", "RO" }, { "Румыния", "RO" }, { "Bulgaria", "BG" }, { "Болгария", "BG" }, { "Hungary", "HU" }, { "Венгрия", "HU" }, { "Slovakia", "SK" }, { "Словакия", "SK" }, { "Slovenia", "SI" }, { "Словения", "SI" }, { "Croatia", "HR" }, { "Хорватия", "HR" }, { "Serbia", "RS" }, { "Сербия", "RS" }, { "Georgia", "GE" }, { "Грузия", "GE" }, { "Armenia", "AM" }, { "Армения", "AM" }, { "Azerbaijan", "AZ" }, { "Азербайджан", "AZ" }, { "Moldova", "MD" }, { "Молдова", "MD" }, { "Uzbekistan", "UZ" }, { "Узбекистан", "UZ" }, { "Tajikistan", "TJ" }, { "Таджикистан", "TJ" }, { "Kyrgyzstan", "KG" }, { "Киргизия", "KG" }, { "Turkmenistan", "TM" }, { "Туркменистан", "TM" }, { "Latvia", "LV" }, { "Латвия", "LV" }, { "Lithuania", "LT" }, { "Литва", "LT" }, { "Estonia", "EE" }, { "Эстония", "EE" }, { "Iran", "IR" }, { "Иран", "IR" }, { "Iraq", "IQ" }, { "Ирак", "IQ" }, { "Saudi Arabia", "SA" }, { "Саудовская Аравия", "SA" }, { "United Arab Emirates", "AE" }, { "ОАЭ", "AE" }, { "New Zealand", "NZ" }, { "Новая Зеландия", "NZ" }, { "Singapore", "SG" }, { "Сингапур", "SG" }, { "Thailand", "TH" }, { "Таиланд", "TH" }, { "Vietnam", "VN" }, { "Вьетнам", "VN" }, { "Malaysia", "MY" }, { "Малайзия", "MY" }, { "Indonesia", "ID" }, { "Индонезия", "ID" }, { "Philippines", "PH" }, { "Филиппины", "PH" }, { "Pakistan", "PK" }, { "Пакистан", "PK" }
    };

    /// <summary>
    /// Keys are full region/city identifiers compared exactly, so "europe/moscow" misses. The last
    /// segment alone also misses: "Buenos_Aires" fails where "America/Argentina/Buenos_Aires"
    /// yields AR. Several keys share a value, such as four for US and two each for CA and AU.
    /// </summary>
    public static readonly Dictionary<string, string> IanaTimezoneToIso2 = new()
    {
        { "Europe/Moscow", "RU" }, { "Europe/Berlin", "DE" }, { "Europe/London", "GB" }, { "Europe/Paris", "FR" }, { "Europe/Rome", "IT" }, { "Europe/Madrid", "ES" }, { "Europe/Amsterdam", "NL" }, { "Europe/Vienna", "AT" }, { "Europe/Zurich", "CH" }, { "Europe/Stockholm", "SE" }, { "Europe/Oslo", "NO" }, { "Europe/Copenhagen", "DK" }, { "Europe/Helsinki", "FI" }, { "Europe/Warsaw", "PL" }, { "Europe/Prague", "CZ" }, { "Europe/Budapest", "HU" }, { "Europe/Bucharest", "RO" }, { "Europe/Sofia", "BG" }, { "Europe/Athens", "GR" }, { "Europe/Istanbul", "TR" }, { "Europe/Kiev", "UA" }, { "Europe/Minsk", "BY" }, { "Europe/Vilnius", "LT" }, { "Europe/Riga", "LV" }, { "Europe/Tallinn", "EE" }, { "Europe/Chisinau", "MD" }, { "Europe/Belgrade", "RS" }, { "Europe/Zagreb", "HR" }, { "Europe/Ljubljana", "SI" }, { "Europe/Bratislava", "SK" }, { "Europe/Lisbon", "PT" }, { "Europe/Dublin", "IE" }, { "Atlantic/Reykjavik", "IS" }, { "Asia/Tokyo", "JP" }, { "Asia/Shanghai", "CN" }, { "Asia/Seoul", "KR" }, { "Asia/Taipei", "TW" }, { "Asia/Hong_Kong", "HK" }, { "Asia/Singapore", "SG" }, { "Asia/Bangkok", "TH" }, { "Asia/Ho_Chi_Minh", "VN" }, { "Asia/Jakarta", "ID" }, { "Asia/Kuala_Lumpur", "MY" }, { "Asia/Manila", "PH" }, { "Asia/Kolkata", "IN" }, { "Asia/Karachi", "PK" }, { "Asia/Dhaka", "BD" }, { "Asia/Colombo", "LK" }, { "Asia/Kathmandu", "NP" }, { "Asia/Yangon", "MM" }, { "Asia/Tehran", "IR" }, { "Asia/Jerusalem", "IL" }, { "Asia/Riyadh", "SA" }, { "Asia/Dubai", "AE" }, { "Asia/Qatar", "QA" }, { "Asia/Kuwait", "KW" }, { "Asia/Bahrain", "BH" }, { "Asia/Muscat", "OM" }, { "Asia/Amman", "JO" }, { "Asia/Baghdad", "IQ" }, { "Asia/Baku", "AZ" }, { "Asia/Tbilisi", "GE" }, { "Asia/Yerevan", "AM" }, { "Asia/Almaty", "KZ" }, { "Asia/Tashkent", "UZ" }, { "Asia/Bishkek", "KG" }, { "Asia/Dushanbe", "TJ" }, { "Asia/Ashgabat", "TM" }, { "Africa/Cairo", "EG" }, { "Africa/Johannesburg", "ZA" }, { "Africa/Lagos", "NG" }, { "Africa/Nairobi", "KE" }, { "Africa/Dar_es_Salaam", "TZ" }, { "America/New_York", "US" }, { "America/Chicago", "US" }, { "America/Denver", "US" }, { "America/Los_Angeles", "US" }, { "America/Toronto", "CA" }, { "America/Vancouver", "CA" }, { "America/Mexico_City", "MX" }, { "America/Sao_Paulo", "BR" }, { "America/Argentina/Buenos_Aires", "AR" }, { "America/Santiago", "CL" }, { "America/Lima", "PE" }, { "America/Bogota", "CO" }, { "America/Caracas", "VE" }, { "Australia/Sydney", "AU" }, { "Australia/Melbourne", "AU" }, { "Pacific/Auckland", "NZ" }
    };

    public static readonly Dictionary<string, string> RegionalDnsToIso2 = new()
    {
        { "77.88.8.8", "RU" }, { "77.88.8.1", "RU" }, { "77.88.8.88", "RU" }, { "77.88.8.2", "RU" }, { "114.114.114.114", "CN" }, { "114.114.115.115", "CN" }, { "223.5.5.5", "CN" }, { "223.6.6.6", "CN" }, { "119.29.29.29", "CN" }, { "180.76.76.76", "CN" }, { "168.126.63.1", "KR" }, { "168.126.63.2", "KR" }, { "164.124.101.2", "KR" }
    };

    /// <summary>
    /// Holds membership only, with no country attached; Contains uses the default string comparer,
    /// so the same exact-text rule applies. Unlike the dictionaries, a duplicate entry in this
    /// initializer would be dropped silently, because HashSet.Add returns false rather than
    /// throwing.
    /// </summary>
    public static readonly HashSet<string> GlobalDns = new HashSet<string>
    {
        "8.8.8.8",
        "8.8.4.4",
        "1.1.1.1",
        "1.0.0.1",
        "9.9.9.9",
        "208.67.222.222",
        "208.67.220.220"
    };
    /// <summary>
    /// Keys carry a leading dot and are lowercase. A caller must take the final label with its dot
    /// and lowercase it: "HOST.RU" gives ".RU", which misses, while ".ru" yields RU. ".su" also
    /// yields RU and ".uk" yields GB. Generic endings such as ".com" have no entry and so give no
    /// country.
    /// </summary>
    public static readonly Dictionary<string, string> TldToIso2 = new()
    {
        { ".ru", "RU" }, { ".su", "RU" }, { ".de", "DE" }, { ".fr", "FR" }, { ".cn", "CN" }, { ".jp", "JP" }, { ".kr", "KR" }, { ".tr", "TR" }, { ".in", "IN" }, { ".br", "BR" }, { ".ua", "UA" }, { ".by", "BY" }, { ".kz", "KZ" }, { ".pl", "PL" }, { ".cz", "CZ" }, { ".it", "IT" }, { ".es", "ES" }, { ".nl", "NL" }, { ".se", "SE" }, { ".no", "NO" }, { ".fi", "FI" }, { ".dk", "DK" }, { ".at", "AT" }, { ".ch", "CH" }, { ".il", "IL" }, { ".ir", "IR" }, { ".sa", "SA" }, { ".ae", "AE" }, { ".eg", "EG" }, { ".za", "ZA" }, { ".ar", "AR" }, { ".mx", "MX" }, { ".cl", "CL" }, { ".co", "CO" }, { ".pe", "PE" }, { ".tw", "TW" }, { ".th", "TH" }, { ".vn", "VN" }, { ".id", "ID" }, { ".my", "MY" }, { ".sg", "SG" }, { ".pk", "PK" }, { ".bd", "BD" }, { ".hk", "HK" }, { ".ph", "PH" }, { ".ro", "RO" }, { ".hu", "HU" }, { ".bg", "BG" }, { ".hr", "HR" }, { ".rs", "RS" }, { ".si", "SI" }, { ".sk", "SK" }, { ".lt", "LT" }, { ".lv", "LV" }, { ".ee", "EE" }, { ".ge", "GE" }, { ".am", "AM" }, { ".az", "AZ" }, { ".uz", "UZ" }, { ".kg", "KG" }, { ".tj", "TJ" }, { ".tm", "TM" }, { ".md", "MD" }, { ".uk", "GB" }, { ".us", "US" }, { ".au", "AU" }, { ".nz", "NZ" }, { ".ca", "CA" }
    };

    /// <summary>
    /// Keys are three-digit integers in the shown entries, from 202 to 724. Neighbouring values map
    /// to different countries, such as 250 to RU, 255 to UA, 257 to BY and 259 to MD. Only an exact
    /// key match is meaningful, and ranges cannot be inferred.
    /// </summary>
    public static readonly Dictionary<int, string> MccToIso2 = new()
    {
        { 250, "RU" }, { 262, "DE" }, { 234, "GB" }, { 208, "FR" }, { 222, "IT" }, { 214, "ES" }, { 204, "NL" }, { 206, "BE" }, { 232, "AT" }, { 228, "CH" }, { 240, "SE" }, { 242, "NO" }, { 238, "DK" }, { 244, "FI" }, { 260, "PL" }, { 230, "CZ" }, { 216, "HU" }, { 226, "RO" }, { 284, "BG" }, { 202, "GR" }, { 286, "TR" }, { 255, "UA" }, { 257, "BY" }, { 401, "KZ" }, { 310, "US" }, { 302, "CA" }, { 334, "MX" }, { 724, "BR" }, { 722, "AR" }, { 730, "CL" }, { 732, "CO" }, { 716, "PE" }, { 440, "JP" }, { 460, "CN" }, { 450, "KR" }, { 466, "TW" }, { 454, "HK" }, { 525, "SG" }, { 520, "TH" }, { 452, "VN" }, { 510, "ID" }, { 502, "MY" }, { 515, "PH" }, { 404, "IN" }, { 410, "PK" }, { 470, "BD" }, { 413, "LK" }, { 429, "NP" }, { 414, "MM" }, { 432, "IR" }, { 425, "IL" }, { 420, "SA" }, { 424, "AE" }, { 427, "QA" }, { 419, "KW" }, { 426, "BH" }, { 422, "OM" }, { 416, "JO" }, { 418, "IQ" }, { 282, "GE" }, { 283, "AM" }, { 400, "AZ" }, { 437, "KG" }, { 436, "TJ" }, { 438, "TM" }, { 434, "UZ" }, { 259, "MD" }, { 602, "EG" }, { 655, "ZA" }, { 621, "NG" }, { 639, "KE" }, { 640, "TZ" }, { 641, "UG" }, { 645, "ZM" }, { 648, "ZW" }, { 505, "AU" }, { 530, "NZ" }
    };

    /// <summary>
    /// Covers only a subset of the codes the other tables produce. Indexing with a missing code,
    /// such as AG, IO, PN or CW, throws KeyNotFoundException, while TryGetValue returns false. US
    /// maps to "USA" rather than the "United States" key used by CountryNameToIso2.
    /// </summary>
    public static readonly Dictionary<string, string> Iso2ToCountryName = new()
    {
        { "RU", "Russia" }, { "DE", "Germany" }, { "FR", "France" }, { "IT", "Italy" }, { "ES", "Spain" }, { "GB", "United Kingdom" }, { "US", "USA" }, { "UA", "Ukraine" }, { "BY", "Belarus" }, { "KZ", "Kazakhstan" }, { "PL", "Poland" }, { "CZ", "Czech Republic" }, { "TR", "Turkey" }, { "CN", "China" }, { "JP", "Japan" }, { "KR", "South Korea" }, { "IN", "India" }, { "BR", "Brazil" }, { "AU", "Australia" }, { "CA", "Canada" }, { "MX", "Mexico" }, { "AR", "Argentina" }, { "EG", "Egypt" }, { "IL", "Israel" }, { "NL", "Netherlands" }, { "BE", "Belgium" }, { "CH", "Switzerland" }, { "AT", "Austria" }, { "SE", "Sweden" }, { "NO", "Norway" }, { "DK", "Denmark" }, { "FI", "Finland" }, { "PT", "Portugal" }, { "IE", "Ireland" }, { "RO", "Romania" }, { "BG", "Bulgaria" }, { "HU", "Hungary" }, { "SK", "Slovakia" }, { "SI", "Slovenia" }, { "HR", "Croatia" }, { "RS", "Serbia" }, { "GE", "Georgia" }, { "AM", "Armenia" }, { "AZ", "Azerbaijan" }, { "MD", "Moldova" }, { "UZ", "Uzbekistan" }, { "TJ", "Tajikistan" }, { "KG", "Kyrgyzstan" }, { "TM", "Turkmenistan" }, { "LV", "Latvia" }, { "LT", "Lithuania" }, { "EE", "Estonia" }, { "IR", "Iran" }, { "IQ", "Iraq" }, { "SA", "Saudi Arabia" }, { "AE", "United Arab Emirates" }, { "NZ", "New Zealand" }, { "SG", "Singapore" }, { "TH", "Thailand" }, { "VN", "Vietnam" }, { "MY", "Malaysia" }, { "ID", "Indonesia" }, { "PH", "Philippines" }, { "PK", "Pakistan" }, { "BD", "Bangladesh" }, { "LK", "Sri Lanka" }, { "NP", "Nepal" }, { "MM", "Myanmar" }, { "HK", "Hong Kong" }, { "TW", "Taiwan" }, { "QA", "Qatar" }, { "KW", "Kuwait" }, { "BH", "Bahrain" }, { "OM", "Oman" }, { "JO", "Jordan" }, { "ZA", "South Africa" }, { "NG", "Nigeria" }, { "KE", "Kenya" }, { "TZ", "Tanzania" }, { "UG", "Uganda" }, { "ZM", "Zambia" }, { "ZW", "Zimbabwe" }, { "CL", "Chile" }, { "CO", "Colombia" }, { "PE", "Peru" }, { "VE", "Venezuela" }, { "CU", "Cuba" }, { "BA", "Bosnia and Herzegovina" }, { "MK", "North Macedonia" }, { "AL", "Albania" }, { "IS", "Iceland" }, { "LU", "Luxembourg" }, { "MT", "Malta" }, { "CY", "Cyprus" }, { "GR", "Greece" }, { "AF", "Afghanistan" }, { "DZ", "Algeria" }, { "MA", "Morocco" }, { "TN", "Tunisia" }, { "LY", "Libya" }, { "SD", "Sudan" }, { "SY", "Syria" }, { "LB", "Lebanon" }, { "AD", "Andorra" }, { "LI", "Liechtenstein" }, { "SM", "San Marino" }, { "MN", "Mongolia" }, { "KH", "Cambodia" }, { "LA", "Laos" }
    };
}
