/*
 * Flush modes from None through Finish, valued 0 to 4 in order.
 */
namespace Ionic.Zlib
{
    internal enum FlushType
    {
        None,
        Partial,
        Sync,
        Full,
        Finish,
    }
}
