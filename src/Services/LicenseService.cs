using System.Buffers.Text;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using FirewallToolkit.Common;
using Microsoft.Win32;

namespace FirewallToolkit.Services;

/// <summary>
/// Licence check. A token is base64url(payload JSON {"machineId": ...}) + "." + base64url(ECDSA
/// P-256 SHA-256 signature of the payload); it is valid only for this machine's id and when the
/// signature verifies against PublicKey. The installed token is AppPaths.UserDataDir/license.key.
/// </summary>
public static class LicenseService
{
    public enum ActivationStatus { Ok, NotFound, Blocked, InvalidToken, NetworkError }

    private const string PublicKey =
        "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEB+/RCc1VUyFaQEezvLFSrixspLvAsrj8neoKIHp9BY0FmJlm5dEfEsF8xeF5p52QFmsDFfnSuIGv981c+v14Gg==";

    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(15) };
    private static FileSystemWatcher? _watcher;

    private static string TokenPath => Path.Combine(AppPaths.UserDataDir, "license.key");

    /// <summary>
    /// SHA-256 of the machine name and, on Windows, the registry MachineGuid, as 32 hex digits.
    /// </summary>
    public static string MachineId()
    {
        var facts = Environment.MachineName;
        if (OperatingSystem.IsWindows())
        {
            try
            {
                using var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                using var key = hklm.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography");
                facts += "|" + key?.GetValue("MachineGuid");
            }
            catch { }
        }
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(facts)))[..32];
    }

    /// <summary>Sets TrialState.IsLimited: true unless a valid token is installed.</summary>
    public static void Evaluate()
    {
        string? token = null;
        try
        {
            if (File.Exists(TokenPath))
                token = File.ReadAllText(TokenPath);
        }
        catch (Exception ex)
        {
            AppLogger.Warn("[License] Could not read the licence: " + ex.Message);
        }
        TrialState.IsLimited = !IsValid(token);
        AppLogger.Info("[License] " + (TrialState.IsLimited ? "No valid licence: limited mode" : "Licence valid"));
    }

    /// <summary>Re-evaluates whenever the installed licence file is created, changed or removed.</summary>
    public static void StartWatch()
    {
        _watcher = new FileSystemWatcher(AppPaths.UserDataDir, Path.GetFileName(TokenPath));
        _watcher.Changed += (_, _) => Evaluate();
        _watcher.Created += (_, _) => Evaluate();
        _watcher.Deleted += (_, _) => Evaluate();
        _watcher.Renamed += (_, _) => Evaluate();
        _watcher.EnableRaisingEvents = true;
    }

    /// <summary>Installs a valid token and re-evaluates; an invalid one is refused and nothing is written.</summary>
    public static bool InstallToken(string token)
    {
        token = token.Trim();
        if (!IsValid(token))
            return false;
        try
        {
            File.WriteAllText(TokenPath, token);
        }
        catch (Exception ex)
        {
            AppLogger.Error("[License] Could not save the licence: " + ex.Message, ex);
            return false;
        }
        Evaluate();
        return true;
    }

    /// <summary>
    /// Posts {"machineId": ...} to the AppConfig LicenseServerUrl; a 200 answer's body is the token.
    /// </summary>
    public static async Task<ActivationStatus> ActivateAsync()
    {
        try
        {
            var url = AppConfig.Load().LicenseServerUrl;
            using var response = await Http.PostAsJsonAsync(url, new { machineId = MachineId() });
            return response.StatusCode switch
            {
                HttpStatusCode.OK => InstallToken(await response.Content.ReadAsStringAsync())
                    ? ActivationStatus.Ok : ActivationStatus.InvalidToken,
                HttpStatusCode.NotFound => ActivationStatus.NotFound,
                HttpStatusCode.Forbidden => ActivationStatus.Blocked,
                _ => ActivationStatus.NetworkError,
            };
        }
        catch (Exception ex)
        {
            AppLogger.Warn("[License] Activation failed: " + ex.Message);
            return ActivationStatus.NetworkError;
        }
    }

    private static bool IsValid(string? token)
    {
        try
        {
            var parts = token?.Trim().Split('.');
            if (parts is not { Length: 2 })
                return false;
            var payload = Base64Url.DecodeFromChars(parts[0]);
            using var ecdsa = ECDsa.Create();
            ecdsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(PublicKey), out _);
            if (!ecdsa.VerifyData(payload, Base64Url.DecodeFromChars(parts[1]), HashAlgorithmName.SHA256))
                return false;
            using var doc = JsonDocument.Parse(payload);
            return doc.RootElement.TryGetProperty("machineId", out var id) && id.GetString() == MachineId();
        }
        catch
        {
            return false;
        }
    }
}
