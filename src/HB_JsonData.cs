using System;

namespace drabeZa
{
    /// <summary>
    /// Everything the panels save, with its first-run values.
    /// </summary>
    [Serializable]
    public class HB_JsonData
    {
        public int getGodLv = 10;
        public float todayDividends;
        public bool isOpenRedPacket = true;
        public float TotleRedMoney;
        public float AccumulativeRedMoney;
        public int vedioCount;
        public int[] godCounts = new int[5];
        public int NeedSignIndex = 1;
        // A LastSignYear of 0 means never signed.
        public int LastSignYear;
        public int LastSignMonth;
        public int LastSignDay;
    }
}
