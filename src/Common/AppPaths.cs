/*
 * Builds every file and folder path the app uses from two roots. The install folder holds the
 * shipped dictionary, the WFP names file and the update folder. A per-user folder under local
 * application data holds the geo databases, country lists, action journal and settings. Every path
 * is computed on each read, so changing the user folder moves all the paths below it.
 */
using System.IO;

namespace FirewallToolkit.Common;

public static class AppPaths
{
    private static string _userDataDir = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FirewallToolkit");

    public static string BaseDir => AppContext.BaseDirectory;
    public static string DictionaryPath => Path.Combine(BaseDir, "Locales", "dicionario-webhook.tsv");
    /// <summary>
    /// Same folder as BaseDir, without a trailing separator.
    /// </summary>
    public static string InstallRoot => Path.TrimEndingDirectorySeparator(BaseDir);
    /// <summary>
    /// Dedicated folder: an app update deletes it whole.
    /// </summary>
    public static string UpdatesDir => Path.Combine(InstallRoot, "Updates");
    public static string WfpNamesPath => Path.Combine(BaseDir, "wfp_names.json");

    /// <summary>
    /// Writable per-user folder, created on first use.
    /// </summary>
    public static string UserDataDir
    {
        get
        {
            // CreateDirectory does nothing when the folder already exists, so repeated reads are
            // harmless and the per-user paths below always have an existing parent.
            Directory.CreateDirectory(_userDataDir);
            return _userDataDir;
        }
        // The setter only replaces the stored path; that folder is created on the next read of the
        // getter.
        internal set => _userDataDir = value;
    }

    public static string GeoLiteCityPath => Path.Combine(UserDataDir, "dbip.mmdb");
    public static string GeoLiteAsnPath => Path.Combine(UserDataDir, "asn.mmdb");
    public static string CountriesDir => Path.Combine(UserDataDir, "countries");
    public static string DataDir => Path.Combine(UserDataDir, "Data");
    public static string ActionJournalPath => Path.Combine(UserDataDir, "action_journal.json");
    public static string ConfigPath => Path.Combine(UserDataDir, "settings.json");
}
