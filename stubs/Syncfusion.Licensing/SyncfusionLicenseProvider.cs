// A small working replacement for Syncfusion.Licensing (no registry here serves it): the program only
// registers its key at start; no Syncfusion control is used, so keeping the key is the whole work.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        internal static string LicenseKey;

        public static void RegisterLicense(string licenseKey)
        {
            LicenseKey = licenseKey;
        }
    }
}
