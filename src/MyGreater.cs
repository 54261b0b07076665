using System.Collections;

namespace XNA_TANK
{
    /// <summary>
    /// For doing sorting for ArrayList.
    /// </summary>
    public class MyGreater : IComparer
    {
        /// <summary>
        /// Both items must be boxed ints, or the casts throw.
        /// </summary>
        public int Compare(object x, object y)
        {
            // Descending order: x=3, y=5 returns 2, so 5 sorts first.
            return ((int)y) - ((int)x);
        }
    }
} // end namespace
