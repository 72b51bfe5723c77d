/*
 * Shows a seven-day sign-in track and pays a red envelope for each sign-in. NeedSignIndex in the
 * shared data is the 1-based day to sign next; the days before it show their collected mark, and
 * two sliders show progress. Signing is allowed when __CanSign finds today later than the saved
 * last-sign date. A successful sign-in advances the index, saves, stamps the date, then offers the
 * reward and closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace drabeZa {
    public class PanelSign : BasePanel
    {
        private List<GameObject> m_listObj;
        private Button signBtn;
        private Button m_btnClose;
        private Slider line1;
        private Slider line2;
        /// <summary>
        /// Local copy of NeedSignIndex, from 1 to 8; 8 means all seven days have been signed.
        /// </summary>
        private int m_intNeedSign;
        private HB_JsonData data;
        public PanelSign()
        {
            ABpath("Panel/PanelSign");
        }

        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            m_listObj = new List<GameObject>();
            // After a full week (index 8) the track restarts at day 1, but only when signing is
            // allowed, so a finished week stays on screen until a later day.
            if (__CanSign() && data.NeedSignIndex >= 8)//如果可以签到就重置
            {
                data.NeedSignIndex = 1;
                Singleton<HB_DataManager>.Instance.SaveByJson();
            }
            m_intNeedSign = data.NeedSignIndex;
            Debug.Log("需要签的:" + m_intNeedSign);
            m_btnClose = m_myTran.Find("bg/closeBtn").GetComponent<Button>();
            signBtn = m_myGo.transform.Find("bg/signBtn").GetComponent<Button>();
            line1 = m_myGo.transform.Find("bg/line/line1").GetComponent<Slider>();
            line2 = m_myGo.transform.Find("bg/line/line2").GetComponent<Slider>();
            for (int i = 1; i <= 7; i++)
            {
                GameObject g = m_myTran.Find("bg/line/redEnvelope"+ i +"/getImg").gameObject;
                // With m_intNeedSign at 3, days 1 and 2 show their collected mark.
                g.SetActive(i < m_intNeedSign);
                m_listObj.Add(g);
            }
            signBtn.interactable = __CanSign();
            __CheckSlider();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            signBtn.onClick.AddListener(__Sign);
            m_btnClose.onClick.AddListener(__OnClose);
        }

        private void __Sign()
        {
            Debug.Log(__CanSign());
            Debug.Log(m_listObj[m_intNeedSign - 1].name);
            ToolsManager.Instance.PlayAudio(0);
            // Checking that the day's mark is still inactive also stops a second sign-in from the
            // same panel instance.
            if (__CanSign() && !m_listObj[m_intNeedSign-1].activeSelf)
            {
                m_listObj[m_intNeedSign-1].SetActive(true);
                m_intNeedSign++;
                __CheckSlider();
                data.NeedSignIndex = m_intNeedSign;
                Singleton<HB_DataManager>.Instance.SaveByJson();
                __SaveSignTime();
                __GiveRed();
            }
        }

        private void __OnClose()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelSign>();
        }

        private void __GiveRed()
        {
            // The reward is offered only while the red total is under 99.2 and red packets are
            // enabled: 8.88 when the total is under 8.88, otherwise 0.6. The panel closes either
            // way.
            if (data.TotleRedMoney < 99.2f && data.isOpenRedPacket)
            {
                UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Normal);
                if (data.TotleRedMoney < 8.88)
                {
                    UIManager.Instance.SetRedEnvelopeCur(8.88f);
                }
                else
                {
                    UIManager.Instance.SetRedEnvelopeCur(0.6f);
                }
            }
            UIManager.Instance.HidePanel<PanelSign>();
        }

        private bool __CanSign()
        {
            // LastSignYear of 0 means the player has never signed.
            if (data.LastSignYear == 0)
            {
                return true;
            }
            DateTime time = DateTime.Now;
            // Returns true when the day, month or year is greater than the saved value; a last
            // sign-in on the 3rd and today being the 4th of the same month gives true.
            if (time.Day > data.LastSignDay || time.Month > data.LastSignMonth || time.Year > data.LastSignYear)
            {
                return true;
            }
            return false;
        }

        private void __SaveSignTime()
        {
            DateTime time = DateTime.Now;
            data.LastSignYear = time.Year;
            data.LastSignMonth = time.Month;
            data.LastSignDay = time.Day;
            Singleton<HB_DataManager>.Instance.SaveByJson();
        }

        private void __CheckSlider()
        {
            if (m_intNeedSign < 5)
            {
                // Days 1 to 4 fill line1 in quarters (index 3 gives 0.5). From index 5, line1 is
                // full and line2 moves in steps of 0.33, reaching 0.99 at index 8.
                line1.value = 0.25f * (m_intNeedSign - 1);
                line2.value = 0;
            }
            else
            {
                line1.value = 1;
                line2.value = 0.33f * (m_intNeedSign - 5);
            }
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
