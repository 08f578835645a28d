/*
 * Chooses one of two directions, with Decompress as the zero default.
 */
namespace Unity.IO.Compression
{
    public enum CompressionMode { Decompress, Compress }
}
