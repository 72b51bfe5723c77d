/*
 * Two 50-entry tables read by the same level index.
 */
namespace drabeZa
{
    /// <summary>
    /// The 50 levels: how many ropes, and how many crossings to undo.
    /// </summary>
    public static class CommonHandle
    {
        /// <summary>
        /// Indexes 0–9 have two ropes, 10–29 three, and 30–49 four.
        /// </summary>
        public static readonly int[] RopeNum =
        {
            2, 2, 2, 2, 2, 2, 2, 2, 2, 2,
            3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
            3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
            4, 4, 4, 4, 4, 4, 4, 4, 4, 4,
            4, 4, 4, 4, 4, 4, 4, 4, 4, 4
        };
        /// <summary>
        /// One more crossing every five levels: indexes 0–4 hold 1, and 45–49 hold 10.
        /// </summary>
        public static readonly int[] RopeExc =
        {
            1, 1, 1, 1, 1, 2, 2, 2, 2, 2,
            3, 3, 3, 3, 3, 4, 4, 4, 4, 4,
            5, 5, 5, 5, 5, 6, 6, 6, 6, 6,
            7, 7, 7, 7, 7, 8, 8, 8, 8, 8,
            9, 9, 9, 9, 9, 10, 10, 10, 10, 10
        };
    }
}
