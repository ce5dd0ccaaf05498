using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Lists the country (C=) of every trusted root certificate, machine store first, each
    /// certificate once.
    /// </summary>
    public class CertScanner : IGeoAuditScanner
    {
        private const string SRC = "Certificates (browser trust)";
        private const string CountryOid = "2.5.4.6";

        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            var seen = new HashSet<string>();
            foreach (var storeLocation in new[] { StoreLocation.LocalMachine, StoreLocation.CurrentUser })
            {
                try
                {
                    using var store = new X509Store(StoreName.Root, storeLocation);
                    store.Open(OpenFlags.ReadOnly);
                    foreach (var cert in store.Certificates)
                    {
                        // The location names the certificate by thumbprint: words in a subject
                        // would change the level ClassifyLevel gives the row.
                        if (!seen.Add(cert.Thumbprint)) continue;
                        foreach (var rdn in cert.SubjectName.EnumerateRelativeDistinguishedNames())
                            if (!rdn.HasMultipleElements && rdn.GetSingleElementType().Value == CountryOid)
                                entries.Add(new GeoAuditEntry(SRC, $@"Cert:\{storeLocation}\Root\{cert.Thumbprint}\C (region)", rdn.GetSingleElementValue()));
                    }
                }
                catch { }
            }
            return entries;
        }
    }
}
