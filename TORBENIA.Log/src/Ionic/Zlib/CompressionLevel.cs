namespace Ionic.Zlib
{
    /// <summary>
    /// Several names alias one value: None=Level0=0, BestSpeed=Level1=1, Default=Level6=6,
    /// BestCompression=Level9=9. ToString on an aliased value may return either name. The range is
    /// 0 to 9, with higher levels trading speed for smaller output.
    /// </summary>
    internal enum CompressionLevel
    {
        /// <summary>
        /// None means that the data will be simply stored, with no change at all.
        /// </summary>
        None = 0,

        /// <summary>
        /// Same as None.
        /// </summary>
        Level0 = 0,

        /// <summary>
        /// The fastest compression. Same as BestSpeed.
        /// </summary>
        Level1 = 1,

        /// <summary>
        /// The fastest compression. Same as Level1.
        /// </summary>
        BestSpeed = 1,

        /// <summary>
        /// A relatively fast compression.
        /// </summary>
        Level2 = 2,

        /// <summary>
        /// A fairly fast compression.
        /// </summary>
        Level3 = 3,

        /// <summary>
        /// A medium-fast compression.
        /// </summary>
        Level4 = 4,

        /// <summary>
        /// A medium compression.
        /// </summary>
        Level5 = 5,

        /// <summary>
        /// Provides a good balance between compression ratio and
        /// compression speed. Same as Level6.
        /// </summary>
        Default = 6,

        /// <summary>
        /// Same as Default.
        /// </summary>
        Level6 = 6,

        /// <summary>
        /// A somewhat higher compression than Level6.
        /// </summary>
        Level7 = 7,

        /// <summary>
        /// A high compression level.
        /// </summary>
        Level8 = 8,

        /// <summary>
        /// The highest level of compression. Same as Level9.
        /// </summary>
        BestCompression = 9,

        /// <summary>
        /// Same as BestCompression.
        /// </summary>
        Level9 = 9,
    }
}
