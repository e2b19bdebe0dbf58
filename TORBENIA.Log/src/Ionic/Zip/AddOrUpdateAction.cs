namespace Ionic.Zip
{
    /// <summary>
    /// AddOnly is value 0 and therefore the default.
    /// </summary>
    internal enum AddOrUpdateAction
    {
        /// <summary>
        /// Only add the entry.
        /// </summary>
        AddOnly,

        /// <summary>
        /// Add the entry, or update an existing entry of the same name.
        /// </summary>
        AddOrUpdate
    }
}
