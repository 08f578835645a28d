/*
 * Lists three block kinds, uncompressed, static and dynamic, numbered zero to two.
 */
namespace Unity.IO.Compression
{
    internal enum BlockType { Uncompressed, Static, Dynamic }
}
