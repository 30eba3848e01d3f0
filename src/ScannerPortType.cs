/*
 * Byte-sized scanner port kind; PP is 0 and CC is 1.
 */
namespace SiteLicenseServer
{
    public enum ScannerPortType : byte
    {
        PP,
        CC
    }
}
