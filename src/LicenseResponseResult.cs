/*
 * Result codes where Ack is 0 and the six NAck members follow as 1 through 6.
 */
namespace SiteLicenseServer
{
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Each member needs EnumMember so the data contract serializer can write it by name.
    /// </summary>
    [DataContract]
    public enum LicenseResponseResult
    {
        [EnumMember()]
        Ack,
        [EnumMember()]
        NAckNoLicense,
        [EnumMember()]
        NAckScannerLimit,
        [EnumMember()]
        NAckServerLimit,
        [EnumMember()]
        NAckSiteLicenseExpired,
        [EnumMember()]
        NAckSiteLicenseCorrupted,
        [EnumMember()]
        NAckChannelLimit
    }
}
