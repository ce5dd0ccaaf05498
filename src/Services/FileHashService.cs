using System.IO;
using System.Security.Cryptography;
using FirewallToolkit.Common;

namespace FirewallToolkit.Services;

/// <summary>Computes SHA256 hashes for executable files.</summary>
public sealed class FileHashService
{
    /// <summary>Compute SHA256 hash of a file, or null if the file can't be read.</summary>
    public string? GetFileHash(string filePath)
    {
        // Returns null for the pseudo-path "System", which has no file on disk to read.
        if (string.IsNullOrEmpty(filePath) || filePath == "System") return null;

        try
        {
            // Streams the file, so large executables are never loaded fully into memory.
            using var fs = File.OpenRead(filePath);
            var hash = SHA256.HashData(fs);
            // Gives a 64-character lowercase hex string, since SHA-256 produces 32 bytes.
            return Convert.ToHexStringLower(hash);
        }
        catch (Exception ex)
        {
            // File might be locked or not accessible — common with running processes.
            AppLogger.Debug($"GetFileHash: could not read {filePath}: {ex.Message}");
            return null;
        }
    }
}
