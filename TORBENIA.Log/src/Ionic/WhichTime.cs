/*
 * Selects one of three timestamp kinds: atime, mtime or ctime.
 */
namespace Ionic
{
    internal enum WhichTime
    {
        atime,

        mtime,

        ctime
    }
}
