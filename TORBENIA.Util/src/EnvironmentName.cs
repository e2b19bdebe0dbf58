namespace TORBENIA.Util
{
    /// <summary>
    /// Enum defining all possible deployment environment names
    /// </summary>
    public enum EnvironmentName
    {
        /// <summary>
        /// The order fixes the numeric values, so reordering changes any stored or serialised ints.
        /// </summary>
        Live,
        Staging,
        Dev,
        DevCustom1,
        DevCustom2,
        DevCustom3,
        QA,
    }
}
