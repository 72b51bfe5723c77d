using System.Collections.Generic;

namespace drabeZa
{
    /// <summary>
    /// A crossing: the rope in slot index1 is lifted over into slot index2 (slots 1 to 4).
    /// </summary>
    public class Exchange
    {
        public int index1;
        public int index2;
    }

    /// <summary>
    /// A level: which slots hold a rope (slot 0 unused), and its crossings in order.
    /// </summary>
    public class RopeData
    {
        public List<bool> activity;
        public List<Exchange> data;
    }
}
