/*
 * Direction of a Zlib operation: Compress or Decompress.
 */
namespace Ionic.Zlib
{
    internal enum CompressionMode
    {
        Compress,
        Decompress,
    }
}
