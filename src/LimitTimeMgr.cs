using UnityEngine;

namespace drabeZa
{
    /// <summary>
    /// The red-packet rain's cool-down: the button is back 300 seconds after a watched rain.
    /// </summary>
    public class LimitTimeMgr
    {
        private bool m_isRain;
        private float m_fRainTime;

        public void SetRainTime()
        {
            m_isRain = true;
            m_fRainTime = Time.time;
        }
        public bool CheckIsOpenRainBtn()
        {
            return !m_isRain || Time.time - m_fRainTime >= 300f;
        }
    }
}
