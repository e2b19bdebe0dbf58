/*
 * Callback that picks a Zlib CompressionLevel from a local file name and an archive name.
 */
namespace Ionic.Zip
{
    internal delegate Ionic.Zlib.CompressionLevel SetCompressionCallback(string localFileName, string fileNameInArchive);
}
