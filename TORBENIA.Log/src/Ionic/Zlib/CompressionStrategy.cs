namespace Ionic.Zlib
{
    /// <summary>
    /// Values match zlib's strategy numbers: Z_DEFAULT_STRATEGY 0, Z_FILTERED 1, Z_HUFFMAN_ONLY 2.
    /// </summary>
    internal enum CompressionStrategy
    {
        /// <summary>
        /// The <c>Default</c> strategy is probably the best for normal data.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The <c>Filtered</c> strategy is intended for data produced by a filter or predictor.
        /// </summary>
        Filtered = 1,

        /// <summary>
        /// Using <c>HuffmanOnly</c> will force the compressor to do Huffman encoding only,
        /// with no string matching.
        /// </summary>
        HuffmanOnly = 2,
    }
}
