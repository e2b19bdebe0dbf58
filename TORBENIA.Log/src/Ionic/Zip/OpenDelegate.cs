/*
 * Callback signature that returns a Stream for a given entry name.
 */
using System.IO;

namespace Ionic.Zip
{
    internal delegate Stream OpenDelegate(string entryName);
}
