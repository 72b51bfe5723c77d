/*
 * Runs two self-repeating timers while the scrolling-tip panel is up. Every 1.5 s it spawns a tip
 * text from the "tip" pool, alternating two prefabs at two fixed anchored positions. Every 4 s it
 * adds 0.01 to today's dividends and saves. Each step re-arms itself with DelayCall, and
 * _RemoveAtAll clears the pending delays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace drabeZa {
    public class PanelScrollTip : BasePanel
    {
        private Transform startPos1;
        private Transform startPos2;
        private Transform endPos1;
        private Transform endPos2;
        /// <summary>
        /// Picks which prefab spawns next; it starts true, so tipTxt1 comes first.
        /// </summary>
        private bool isPos1;
        private HB_JsonData data;
        public PanelScrollTip()
        {
            ABpath("Panel/PanelScrollTip");
        }

        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            startPos1 = m_myGo.transform.Find("startPos1");
            startPos2 = m_myGo.transform.Find("startPos2");
            endPos1 = m_myGo.transform.Find("endPos1");
            endPos2 = m_myGo.transform.Find("endPos2");
            isPos1 = true;
            // The first dividend tick comes after 4 s and the first tip after 1.5 s.
            ToolsManager.Instance.DelayCall(4, __UpdateDiviCount);
            ToolsManager.Instance.DelayCall(1.5f, __ShowScrollTip);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
        }

        private void __ShowScrollTip()
        {
            if (isPos1)
            {
                isPos1 = false;
                PathologicalGames.PoolManager.Pools["tip"].Spawn("tipTxt1").GetComponent<RectTransform>().anchoredPosition = new Vector2(823, 38);
            }
            else
            {
                isPos1 = true;
                PathologicalGames.PoolManager.Pools["tip"].Spawn("tipTxt2").GetComponent<RectTransform>().anchoredPosition = new Vector2(900, -43);
            }
            ToolsManager.Instance.DelayCall(1.5f, __ShowScrollTip);
        }

        private void __UpdateDiviCount()
        {
            // The step is a float, so after 100 ticks (400 s) the total has grown by about 1.00.
            data.todayDividends+=0.01f;
            Singleton<HB_DataManager>.Instance.SaveByJson();
            ToolsManager.Instance.DelayCall(4, __UpdateDiviCount);
        }
        protected override void _RemoveAtAll()
        {
            ToolsManager.Instance.RemoveAllDelay();
        }
    }
}
