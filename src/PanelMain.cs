/*
 * Main in-game panel, loaded from "Panel/PanelMain". On init it finds its buttons and texts and
 * shows values from the HB_DataManager data. It also registers a once-per-second refresh of
 * today's dividends, sets MainManager to Runtime and starts the game. Its buttons open
 * PanelDividends or PanelSetting, or switch to PanelRedPacketMain. CheckIsGetGod counts down
 * toward PanelGetGod, and ShowRedPacket opens an envelope whose amount depends on the accumulated
 * total.
 */
using SUIFW;
using UnityEngine;
using UnityEngine.UI;

namespace drabeZa
{
    public class PanelMain : BasePanel
    {
        private HB_JsonData data;

        private Text lvTipTxt;
        private Text amountTxts;
        private Button m_btnBack;
        private Button dividendsBtn;
        private Button m_btnSet;
        private Text m_txtLevel;

        //检查是否显示提现界面
        public void CheckIsGetGod() 
        {
            __CheckIsGetGod();
        }
        public void ShowRedPacket() 
        {
            __ShowRedPacket();
        }
        public void RefreshLevel()
        {
            __RefreshLevel();
        }

        public PanelMain()
        {
            ABpath("Panel/PanelMain");
        }

        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;

            // These paths must match the prefab hierarchy; if a child is missing, Find returns
            // null and the GetComponent call throws.
            m_btnBack= m_myGo.transform.Find("panel/backBtn").GetComponent<Button>();
            dividendsBtn = m_myGo.transform.Find("panel/DividendsBtn").GetComponent<Button>();
            m_btnSet = m_myGo.transform.Find("panel/setBtn").GetComponent<Button>();
            lvTipTxt = m_myGo.transform.Find("panel/DividendsBtn/tip3/lvCountTxt").GetComponent<Text>();
            amountTxts = m_myGo.transform.Find("panel/DividendsBtn/countTxt").GetComponent<Text>();
            m_txtLevel = m_myGo.transform.Find("panel/TxtLevel").GetComponent<Text>();
            lvTipTxt.text = data.getGodLv.ToString();
            amountTxts.text = data.todayDividends.ToString("0.00");

            MainManager.Instance.RegisterOneSecond(__UpdateDiviCount);
            MainManager.Instance.State = GameState.Runtime;

            MainManager.Instance.StateGame();
            __RefreshLevel();
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            dividendsBtn.onClick.AddListener(__OpenPanelDividends);
            m_btnBack.onClick.AddListener(__BackHome);
            m_btnSet.onClick.AddListener(() => UIManager.Instance.ShowPanel<PanelSetting>(panelLevel.Normal));
        }

        private void __RefreshLevel()
        {
            // Skips the update while the text is still unset, as before _OnInit has run.
            if (m_txtLevel!=null)
            {
                // The saved level is zero-based, so a stored 0 is shown as level 1.
                int level = PlayerPrefs.GetInt("CurLevel", 0) + 1;
                m_txtLevel.text = "第" + level+"关";
            }
        }
        private void __OpenPanelDividends() 
        {
            UIManager.Instance.ShowPanel<PanelDividends>(panelLevel.Normal);
        }
        //返回主页
        private void __BackHome()
        {
            UIManager.Instance.ShowPanel<PanelRedPacketMain>(panelLevel.Normal);
            UIManager.Instance.HidePanel<PanelMain>();
        }

        private void __UpdateDiviCount() 
        {
            if (amountTxts!=null)
            {
                amountTxts.text = data.todayDividends.ToString("0.00");
            }
        }

        private void __CheckIsGetGod() 
        {
            // Each call takes one off the countdown. At zero or below it resets to 10 and opens
            // PanelGetGod, e.g. 1 goes to 0, the panel is shown and the count becomes 10. The new
            // value is saved and shown either way.
            data.getGodLv--;
            if (data.getGodLv<=0)
            {
                data.getGodLv = 10;
                UIManager.Instance.ShowPanel<PanelGetGod>(panelLevel.Normal);
            }
            Singleton<HB_DataManager>.Instance.SaveByJson();
            lvTipTxt.text = data.getGodLv.ToString();
        }
        private void __ShowRedPacket() 
        {
            // Nothing happens once red packets are off or the total reaches 99.2.
            if (data.isOpenRedPacket && data.TotleRedMoney < 99.2f)
            {
                float handle = 0f;
                UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Normal);
                // Under 8.88 accumulated, the amount is a fixed 8.88. Above that, the random
                // ranges shrink as the total grows: 60 falls under 65 and gets 5 to 8, and 85 or
                // more gets 0.04 to 0.08. The panel is shown before the amount is set.
                if (data.AccumulativeRedMoney < 8.88)
                {
                    handle = 8.88f;
                }
                else if (data.AccumulativeRedMoney < 53f)
                {
                    handle = Random.Range(5f, 12f);
                }
                else if (data.AccumulativeRedMoney < 65f)
                {
                    handle = Random.Range(5f, 8f);
                }
                else if (data.AccumulativeRedMoney < 75f)
                {
                    handle = Random.Range(0.8f, 1.5f);
                }
                else if (data.AccumulativeRedMoney < 85f)
                {
                    handle = Random.Range(0.3f, 0.6f);
                }
                else
                {
                    handle = Random.Range(0.04f, 0.08f);
                }
                UIManager.Instance.SetRedEnvelopeCur(handle);
            }
            
        }

        protected override void _RemoveAtAll()
        {
            // Undoes the per-second registration made in _OnInit.
            MainManager.Instance.UnregisterOneSecond(__UpdateDiviCount);
        }
    }
}
