namespace SolveRel.MSCS.Shared.Configuration
{
    /// <summary>
    /// Enumeration listing the allowable XML merge operations.
    /// </summary>
    internal enum MergeAction
    {
        /// <summary>
        /// Merge the source node into the destination (old) node if the node does
        /// not exist in the destination document.
        /// </summary>
        Write,

        /// <summary>
        /// Overwrite the destination node with the source node even if (or perhaps
        /// especially if) the node exists in the destination document.
        /// </summary>
        Overwrite,

        /// <summary>
        /// Merge the source node into the destination (old) node if the key node
        /// exists in the destination document.
        /// </summary>
        /// <remarks>
        /// This merge action causes the source node to be deleted from the destination
        /// document.  This only happens if the source node does not contain, in the
        /// destination document, the key node.
        /// </remarks>
        Delete,
    }
}
