namespace Ionic.Zlib
{
    /// <summary>
    /// The zero value, NeedMore, is the default. The existing comments give the meaning of each
    /// state.
    /// </summary>
    internal enum BlockState
    {
        NeedMore = 0, // block not completed, need more input or more output
        BlockDone, // block flush performed
        FinishStarted, // finish started, need only more output at next deflate
        FinishDone // finish done, accept no more input or output
    }
}
