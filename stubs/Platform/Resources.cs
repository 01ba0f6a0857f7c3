// Stand-in for the host platform's resource catalog: the message texts that modes post.
namespace Agilent.SA.Application.ResourceCatalog.files.Common
{
    public enum CommonResources { FeatureNotLicensed }

    public static class ApplicationResourceHelper
    {
        public static string GetMessage(CommonResources resource)
        {
            switch (resource)
            {
                case CommonResources.FeatureNotLicensed: return "Feature not licensed";
                default: return resource.ToString();
            }
        }
    }
}

namespace Agilent.SA.Application.ResourceCatalog.files.WLANError
{
    using Keysight.Ccl.Api;

    /// <summary>The error numbers that the WLAN mode posts.</summary>
    public static class WLANError
    {
        public const ScpiStatusNumber SettingsConflict = ScpiStatusNumber.SettingsConflict;
    }
}
