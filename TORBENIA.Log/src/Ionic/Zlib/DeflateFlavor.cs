/*
 * Three deflate variants, Store, Fast and Slow, numbered 0 to 2.
 */
namespace Ionic.Zlib
{
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }
}
