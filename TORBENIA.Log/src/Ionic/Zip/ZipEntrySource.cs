namespace Ionic.Zip
{
    /// <summary>
    /// An enum representing the source of a ZipEntry.
    /// </summary>
    internal enum ZipEntrySource
    {
        /// <summary>
        /// Default value. Invalid on a bonafide ZipEntry.
        /// </summary>
        None,

        /// <summary>
        /// The entry content will be read from the filesystem.
        /// </summary>
        FileSystem,

        /// <summary>
        /// The entry content will be read from a stream.
        /// </summary>
        Stream,

        /// <summary>
        /// The entry content will be read from a ZipFile.
        /// </summary>
        ZipFile,

        /// <summary>
        /// Content for the entry will be provided by a function.
        /// </summary>
        WriteDelegate,

        /// <summary>
        /// Content for the entry will be provided by a function that accepts a stream.
        /// </summary>
        JitStream,

        /// <summary>
        /// Content for the entry is going to be written directly into the output
        /// stream by the application.
        /// </summary>
        ZipOutputStream
    }
}
