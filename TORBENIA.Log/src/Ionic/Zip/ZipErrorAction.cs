namespace Ionic.Zip
{
    /// <summary>
    /// Throw is value 0 and the default. Skip drops only the failing file or directory and carries
    /// on.
    /// </summary>
    internal enum ZipErrorAction
    {
        /// <summary>
        /// Throw an exception when an error occurs while zipping.
        /// </summary>
        Throw,

        /// <summary>
        /// When an error occurs, skip the file or directory that caused the error, and
        /// continue zipping.
        /// </summary>
        Skip,

        /// <summary>
        /// When an error occurs, retry the operation.
        /// </summary>
        Retry,

        /// <summary>
        /// When an error occurs, invoke the error event.
        /// </summary>
        InvokeErrorEvent
    }
}
