/*
 * Compression method codes: None is 0 and Deflate is 8.
 */
namespace Ionic.Zip
{
    internal enum CompressionMethod
    {
        None = 0,

        Deflate = 8
    }
}
