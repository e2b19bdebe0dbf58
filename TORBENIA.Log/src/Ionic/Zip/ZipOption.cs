namespace Ionic.Zip
{
    /// <summary>
    /// Default and Never share value 0, so they compare equal and ToString may return either name.
    /// </summary>
    internal enum Zip64Option
    {
        /// <summary>
        /// The default behavior, same as Never.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Never use Zip64 extensions.
        /// </summary>
        Never = 0,

        /// <summary>
        /// Use Zip64 extensions only where necessary.
        /// </summary>
        AsNecessary = 1,

        /// <summary>
        ///  Always use Zip64 extensions when writing an entry or archive.
        /// </summary>
        Always = 2
    }

    /// <summary>
    /// Same layout as Zip64Option. Default and Never are both 0, so an unset field means Never.
    /// </summary>
    internal enum ZipOption
    {
        /// <summary>
        /// The default behavior, same as Never.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Never use the option.
        /// </summary>
        Never = 0,

        /// <summary>
        /// Use the option only where necessary.
        /// </summary>
        AsNecessary = 1,

        /// <summary>
        /// Always use the option.
        /// </summary>
        Always = 2
    }
}
