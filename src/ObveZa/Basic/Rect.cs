/*
 * Holds one shared static UnityEngine.Rect that any code can read or overwrite.
 */
namespace ObveZa.Basic {
    public static class Rect {
        /// <summary>
        /// UnityEngine.Rect is a struct, so reading this field gives a copy: changing the copy's
        /// fields leaves the shared value as it was, and only assigning the field replaces it.
        /// </summary>
        public static UnityEngine.Rect temporary;
    }
}
