namespace ObveZa.Basic.Data {
    /// <summary>
    /// Writes out the values kept in PlayerPrefs.
    /// </summary>
    public static class Serialize {
        /// <summary>
        /// Saves PlayerPrefs now instead of waiting for the application to quit.
        /// </summary>
        public static void Commit() {
            UnityEngine.PlayerPrefs.Save();
        }
    }
}
