namespace Ionic.Zip
{
    /// <summary>
    /// An enum that specifies the type of encryption to use.
    /// </summary>
    internal enum EncryptionAlgorithm
    {
        /// <summary>
        /// No encryption at all.
        /// </summary>
        None = 0,

        /// <summary>
        /// ZipCrypto, also called "Weak Encryption".
        /// </summary>
        PkzipWeak,

        /// <summary>
        /// Placeholder for unknown encryption method.
        /// </summary>
        Unsupported = 4
    }
}
