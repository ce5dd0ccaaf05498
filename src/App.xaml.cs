/*
 * Boots the WPF application. It reads command-line arguments for an update-replace source and
 * target and for a limited mode, evaluates licensing unless limited, and loads the saved
 * configuration. It then sets culture, logging and global exception handlers before building the
 * dependency-injection container. After the shared DNS cache is handed to the GeoIP service and
 * the theme is applied, a splash window shows while the main window is resolved, and firewall
 * rules load in the background. Config must be loaded before culture, logging and theme read it,
 * and Services must exist before any view is resolved from it.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows;
using Wpf.Ui.Appearance;
using FirewallToolkit.Common;
using FirewallToolkit.Services;
using FirewallToolkit.Services.GeoAudit.Scanners;
using FirewallToolkit.ViewModels;
using FirewallToolkit.Views;
using FirewallToolkit.Views.Pages;
using Microsoft.Extensions.DependencyInjection;
using FirewallToolkit.Resources;

namespace FirewallToolkit;

public partial class App : Application
{
    /// <summary>
    /// Null until OnStartup builds the container.
    /// </summary>
    public static IServiceProvider? Services { get; private set; }
    /// <summary>
    /// Starts as defaults so reads before AppConfig.Load still get a value; replaced once during
    /// startup.
    /// </summary>
    internal static AppConfig Config { get; private set; } = new();

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        // Registers the legacy code-page encodings that .NET does not include by default, so later
        // lookups of those encodings can succeed.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        // Check for update-replace or limited mode args
        string? updateSource = null, updateTarget = null;
        bool   limited      = false;

        foreach (var arg in e.Args)
        {
            // The value follows the prefix, so the slice keeps only that part; a repeated prefix
            // overwrites the earlier value and unknown arguments are ignored.
            if (arg.StartsWith(Constants.UpdateArgSource)) updateSource = arg[Constants.UpdateArgSource.Length..];
            else if (arg.StartsWith(Constants.UpdateArgTarget)) updateTarget = arg[Constants.UpdateArgTarget.Length..];
            else if (arg == Constants.LimitedModeArg) limited = true;
        }

        // Pass the update-replace args on to the main window
        Views.MainWindow.SetUpdateArgs(updateSource, updateTarget);

        // In limited mode both license evaluation and the license watcher are skipped.
        if (limited)
        {
            TrialState.IsLimited = true;
        }
        else
        {
            LicenseService.Evaluate();
            LicenseService.StartWatch();
        }

        Config = AppConfig.Load();

        AppLogger.IsDebugEnabled = Config.DebugLogging;

        // Apply saved language or fall back to system language (exact 2-letter match, default English)
        var lang = Config.Language;
        // Only an exact two-letter Spanish match selects Spanish; every other system language
        // falls back to English.
        if (string.IsNullOrEmpty(lang))
            lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == Constants.LanguageSpanish
                ? Constants.LanguageSpanish : Constants.LanguageEnglish;
        // Captured before the culture is overwritten below, so the scanner keeps the user's
        // original system culture.
        DotNetCultureScanner.StartCulture = CultureInfo.CurrentCulture;
        var culture = new CultureInfo(lang);
        Thread.CurrentThread.CurrentUICulture = culture;
        Thread.CurrentThread.CurrentCulture   = culture;
        // The default-thread properties make threads created later use the same culture as the UI
        // thread.
        CultureInfo.DefaultThreadCurrentUICulture = culture;
        CultureInfo.DefaultThreadCurrentCulture   = culture;

        AppLogger.Info(Strings.App_Starting);
        AppLogger.Debug(Constants.AppStarting + $"theme={Config.Theme}, debug={Config.DebugLogging}");

        DispatcherUnhandledException += (_, args) =>
        {
            AppLogger.Error(string.Format(Strings.App_UiException, args.Exception.Message), args.Exception);
            // Marking the exception handled keeps the app running after a UI-thread exception
            // instead of terminating.
            args.Handled = true;
        };

        AppDomain.CurrentDomain.UnhandledException += (_, args) =>
        {
            // ExceptionObject is typed as object, so a thrown non-Exception object is not logged.
            if (args.ExceptionObject is Exception ex)
                AppLogger.Error(string.Format(Strings.App_DomainException, ex.Message), ex);
        };

        System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (_, args) =>
        {
            // Prefers the inner exception because the reported one is an aggregate wrapper; the
            // null checks keep logging from throwing itself.
            AppLogger.Error(string.Format(Strings.App_TaskException, args.Exception?.InnerException?.Message ?? args.Exception?.Message), args.Exception?.InnerException ?? args.Exception);
            // Marks the exception observed so the runtime treats it as handled.
            args.SetObserved();
        };

        var services = new ServiceCollection();
        services.AddSingleton<RulesDatabase>();
        services.AddSingleton<ActionJournalService>();
        services.AddSingleton<FileHashService>();
        services.AddSingleton<VerifyFiles>();
        services.AddSingleton<DnsCacheService>();
        services.AddSingleton<GeoIpService>();
        // Singleton view models keep their state across page navigations, while transient ones are
        // created anew on each resolve.
        services.AddSingleton<MainViewModel>();
        services.AddSingleton<UtilitiesViewModel>();
        services.AddTransient<NormalizerViewModel>();
        services.AddTransient<FirewallBuilderViewModel>();
        services.AddTransient<GeoAuditViewModel>();
        services.AddTransient<LimitTestViewModel>();
        services.AddSingleton<ControlRulesViewModel>();

        services.AddSingleton<MainWindow>();
        services.AddTransient<UtilitiesPage>();
        services.AddTransient<NormalizerPage>();
        services.AddTransient<FirewallBuilderPage>();
        services.AddTransient<ControlRulesPage>();
        services.AddTransient<GeoAuditPage>();
        services.AddTransient<LimitTestPage>();
        services.AddTransient<SettingsPage>();

        Services = services.BuildServiceProvider();

        // Wire up the shared DNS cache so GeoIP reuses existing lookups
        var dnsCache = Services.GetRequiredService<DnsCacheService>();
        // GeoIP receives the same cache instance before the cache is started.
        Services.GetRequiredService<GeoIpService>().SetDnsCache(dnsCache);
        dnsCache.Start();

        // Changed may be raised off the UI thread, so Dispatcher.Invoke moves the resource update
        // onto it.
        ApplicationThemeManager.Changed += (_, _) => Dispatcher.Invoke(ApplyLightThemeBackground);
        ApplicationThemeManager.Apply(
            Config.Theme == Constants.ThemeLight ? ApplicationTheme.Light : ApplicationTheme.Dark,
            Wpf.Ui.Controls.WindowBackdropType.Mica, updateAccent: true);

        var splash = new SplashWindow();
        splash.Show();

        var main = Services.GetRequiredService<MainWindow>();
        MainWindow = main;
        main.Show();
        // The main window is assigned and shown before the splash closes, so closing the splash
        // never leaves the app without a window.
        splash.Close();

        // Applies the background once for the theme already in effect; later theme switches go
        // through the Changed handler.
        ApplyLightThemeBackground();

        // Load rules in background after window is visible
        Dispatcher.InvokeAsync(async () =>
        {
            // Background priority lets the window render first, and a failure is only logged at
            // debug level so it cannot break startup.
            try { await Services.GetRequiredService<ControlRulesViewModel>().LoadRulesAsync(); }
            catch (Exception ex) { AppLogger.Debug(Constants.ControlRulesLoadFailed + ex.Message); }
        }, System.Windows.Threading.DispatcherPriority.Background);
    }

    private void ApplyLightThemeBackground()
    {
        // Light theme gets a fixed grey brush under the shared resource key; any other theme
        // removes the key.
        if (ApplicationThemeManager.GetAppTheme() == ApplicationTheme.Light)
            Resources[Constants.ResLightBackground] = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromRgb(0xD6, 0xD6, 0xD6));
        else
            Resources.Remove(Constants.ResLightBackground);
    }

    protected override void OnExit(ExitEventArgs e)
    {
        AppLogger.Info(Strings.App_Exiting);
        (Services as IDisposable)?.Dispose();
        base.OnExit(e);
    }
}
