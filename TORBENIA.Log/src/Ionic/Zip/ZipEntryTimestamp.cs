using System;

namespace Ionic.Zip
{
    /// <summary>
    /// Flags, so formats combine: DOS | Unix is 5 and records both. None (0) records nothing.
    /// </summary>
    [Flags]
    internal enum ZipEntryTimestamp
    {
        /// <summary>
        /// No timestamp information is recorded.
        /// </summary>
        None = 0,

        /// <summary>
        /// Microsoft DOS format.
        /// </summary>
        DOS = 1,

        /// <summary>
        /// Windows NT (FILETIME) format.
        /// </summary>
        Windows = 2,

        /// <summary>
        /// Unix format.
        /// </summary>
        Unix = 4,

        /// <summary>
        /// Obsolete.  Use Unix instead.
        /// </summary>
        InfoZip1 = 8
    }
}
