/*
 * Handles opening a red envelope. UIManager.SetRedEnvelopeCur calls SetCur only while the panel is
 * open. The open button adds that amount to both saved totals, writes the JSON file and hides the
 * panel.
 */
using UnityEngine.UI;

namespace drabeZa
{
    /// <summary>
    /// Red envelope: shows the amount it is handed; opening it adds that to the totals.
    /// </summary>
    public class PanelRedEnvelope : BasePanel
    {
        private Text m_txtCur;
        private Button m_btnOpen;
        private float m_fCur;
        private HB_JsonData data;

        public void SetCur(float cur)
        {
            __SetCur(cur);
        }

        public PanelRedEnvelope()
        {
            ABpath("Panel/PanelRedEnvelope");
        }

        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            m_txtCur = m_myTran.Find("bg/curTxt").GetComponent<Text>();
            m_btnOpen = m_myTran.Find("bg/openBtn").GetComponent<Button>();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnOpen.onClick.AddListener(__Open);
        }

        /// <summary>
        /// The text rounds to two places, but m_fCur keeps the full value: SetCur(1.236f) shows
        /// 1.24 and adds 1.236.
        /// </summary>
        private void __SetCur(float cur)
        {
            m_fCur = cur;
            m_txtCur.text = cur.ToString("0.00");
        }

        private void __Open()
        {
            ToolsManager.Instance.PlayAudio(0);
            // data is the manager's own HB_JsonData object, so these changes are what SaveByJson
            // writes.
            data.TotleRedMoney += m_fCur;
            data.AccumulativeRedMoney += m_fCur;
            Singleton<HB_DataManager>.Instance.SaveByJson();
            UIManager.Instance.HidePanel<PanelRedEnvelope>();
        }
    }
}
