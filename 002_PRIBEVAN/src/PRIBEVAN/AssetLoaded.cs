/*
 * Message packet data that holds a single asset path string.
 */
namespace PRIBEVAN
{
    public struct AssetLoaded : IMessagePacketData
    {
        public string Path;
    }
}
