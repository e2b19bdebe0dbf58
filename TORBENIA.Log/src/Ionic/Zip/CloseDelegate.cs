/*
 * Callback signature that takes an entry name and a stream and returns nothing.
 */
using System.IO;

namespace Ionic.Zip
{
    internal delegate void CloseDelegate(string entryName, Stream stream);
}
