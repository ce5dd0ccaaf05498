using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace FirewallToolkit.Services;

/// <summary>
/// Authenticode signature status and publisher of a file. The signature is checked by
/// WinVerifyTrust, so only on Windows; elsewhere an existing file stays NotVerified.
/// </summary>
public sealed class VerifyFiles
{
    public enum SignatureStatus { NotVerified, Signed, Unsigned, Missing }

    /// <summary>
    /// Publisher is the signer certificate's subject CN, and null unless the file is Signed.
    /// </summary>
    public (SignatureStatus Status, string? Publisher) Verify(string path)
    {
        if (string.IsNullOrEmpty(path) || !File.Exists(path)) return (SignatureStatus.Missing, null);
        if (!OperatingSystem.IsWindows()) return (SignatureStatus.NotVerified, null);
        // Only an embedded signature is seen; catalog-signed system files read as Unsigned.
        if (VerifyTrust(path) != 0) return (SignatureStatus.Unsigned, null);

        try
        {
            // X509CertificateLoader has no way to read an Authenticode signer, so the older call stays.
#pragma warning disable SYSLIB0057
            using var cert = new X509Certificate2(X509Certificate.CreateFromSignedFile(path));
#pragma warning restore SYSLIB0057
            return (SignatureStatus.Signed, cert.GetNameInfo(X509NameType.SimpleName, false));
        }
        catch (CryptographicException)
        {
            return (SignatureStatus.Signed, null);
        }
    }

    private static int VerifyTrust(string path)
    {
        IntPtr pathPtr = Marshal.StringToHGlobalUni(path);
        IntPtr filePtr = Marshal.AllocHGlobal(Marshal.SizeOf<WinTrustFileInfo>());
        try
        {
            Marshal.StructureToPtr(new WinTrustFileInfo { cbStruct = (uint)Marshal.SizeOf<WinTrustFileInfo>(), pcwszFilePath = pathPtr }, filePtr, false);
            var data = new WinTrustData
            {
                cbStruct = (uint)Marshal.SizeOf<WinTrustData>(),
                dwUIChoice = 2,     // WTD_UI_NONE
                dwUnionChoice = 1,  // WTD_CHOICE_FILE
                pFile = filePtr,
            };
            return WinVerifyTrust(IntPtr.Zero, WintrustActionGenericVerifyV2, ref data);
        }
        finally
        {
            Marshal.FreeHGlobal(filePtr);
            Marshal.FreeHGlobal(pathPtr);
        }
    }

    private static readonly Guid WintrustActionGenericVerifyV2 = new("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

    [StructLayout(LayoutKind.Sequential)]
    private struct WinTrustFileInfo
    {
        public uint cbStruct;
        public IntPtr pcwszFilePath;
        public IntPtr hFile;
        public IntPtr pgKnownSubject;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct WinTrustData
    {
        public uint cbStruct;
        public IntPtr pPolicyCallbackData;
        public IntPtr pSIPClientData;
        public uint dwUIChoice;
        public uint fdwRevocationChecks;
        public uint dwUnionChoice;
        public IntPtr pFile;
        public uint dwStateAction;
        public IntPtr hWVTStateData;
        public IntPtr pwszURLReference;
        public uint dwProvFlags;
        public uint dwUIContext;
        public IntPtr pSignatureSettings;
    }

    [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
    private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WinTrustData pWVTData);
}
