/*
 * Byte-sized enum of two architectures; CrossConnect is 0, InterConnect 1.
 */
namespace SiteLicenseServer
{
    public enum Architecture : byte
    {
        CrossConnect,
        InterConnect
    }
}
