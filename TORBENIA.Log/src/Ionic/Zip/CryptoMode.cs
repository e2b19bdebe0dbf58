/*
 * Sets the direction of a crypto operation: Encrypt or Decrypt.
 */
namespace Ionic.Zip
{
    internal enum CryptoMode
    {
        Encrypt,

        Decrypt
    }
}
