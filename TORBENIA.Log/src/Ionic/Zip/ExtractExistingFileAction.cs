namespace Ionic.Zip
{
    /// <summary>
    /// Chooses what happens when an extracted entry would overwrite a file on disk. Throw is value
    /// 0 and the default.
    /// </summary>
    internal enum ExtractExistingFileAction
    {
        /// <summary>
        /// Throw an exception when extracting an entry would overwrite an existing file.
        /// </summary>
        Throw,

        /// <summary>
        /// Overwrite any existing files silently.
        /// </summary>
        OverwriteSilently,

        /// <summary>
        /// Do not overwrite any existing files; skip the extraction of the entry instead.
        /// </summary>
        DoNotOverwrite,

        /// <summary>
        /// Invoke an extract progress event when an extraction would overwrite an existing file.
        /// </summary>
        InvokeExtractProgressEvent
    }
}
