/*
 * Holds command-line switch prefixes, language codes, log prefixes, theme and resource names, and
 * the shell verb and Explorer arguments the app passes to Windows.
 */
namespace FirewallToolkit.Common;

internal static class Constants
{
    public const string UpdateArgSource = "--source=";
    public const string UpdateArgTarget = "--target=";
    public const string LimitedModeArg = "--limited";
    public const string LanguageEnglish = "en";
    public const string LanguageSpanish = "es";
    public const string AppStarting = "[App] Starting: ";
    public const string ControlRulesLoadFailed = "[ControlRules] Startup rule load failed: ";
    public const string ThemeLight = "Light";
    public const string ResLightBackground = "LightThemeBackgroundBrush";

    public static class Format
    {
        public const string NewLine = "\n";
    }

    public static class Commands
    {
        /// <summary>
        /// Shell verb that asks Windows to start a process elevated.
        /// </summary>
        public const string RunAsAdmin = "runas";
    }

    public static class Shell
    {
        public const string Explorer = "explorer.exe";
        /// <summary>
        /// Explorer argument that opens a folder with the named item selected.
        /// </summary>
        public const string SelectOption = "/select,";
    }
}
