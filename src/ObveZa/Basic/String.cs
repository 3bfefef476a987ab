namespace ObveZa.Basic {
    /// <summary>
    /// String helpers.
    /// </summary>
    public static class String {
        /// <summary>
        /// Joins the parts in order; a null part adds nothing.
        /// </summary>
        public static string Append(params string[] values) {
            return string.Concat(values);
        }
    }
}
