namespace SolveRel.MSCS.Shared
{
    /// <summary>
    /// Container class for constants in the SolveRel.MSCS.Shared project.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The separator used to distinguish section path nodes.
        /// </summary>
        public const string SectionPathDelimiter = "/";

        /// <summary>
        /// The template file extension.
        /// </summary>
        public const string TemplateExtension = ".tpl";
    }
}
