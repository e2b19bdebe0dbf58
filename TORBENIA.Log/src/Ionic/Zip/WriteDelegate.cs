/*
 * Callback signature matching CloseDelegate: an entry name and a stream, no result.
 */
using System.IO;

namespace Ionic.Zip
{
    internal delegate void WriteDelegate(string entryName, Stream stream);
}
