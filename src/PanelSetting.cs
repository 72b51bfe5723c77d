/*
 * Settings panel with two toggles and a close button, saved under "FMouseSwitch" and
 * "BGSoundSwitch". Init reads the saved strings and event setup wires the handlers. Each change
 * plays a click, slides the toggle's head and saves the new state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace drabeZa
{
    public class PanelSetting : BasePanel
    {
        private Toggle m_togSouce;
        private Toggle m_togSouceBg;
        private Transform m_tranHand1;
        private Transform m_tranHand2;
        private Button m_btnClose;

        public PanelSetting()
        {
            ABpath("Panel/PanelSetting");
        }

        protected override void _OnInit()
        {
            m_togSouce = m_myTran.Find("Toggle1").GetComponent<Toggle>();
            m_togSouceBg = m_myTran.Find("Toggle2").GetComponent<Toggle>();
            m_btnClose = m_myTran.Find("Close").GetComponent<Button>();
            m_tranHand1 = m_myTran.Find("Toggle1/Head").transform;
            m_tranHand2 = m_myTran.Find("Toggle2/Head").transform;
            // Only the exact string "true" turns a toggle on, so a key that was never saved starts
            // off. These values are set before _AddEvent adds listeners, so loading them does not
            // fire the handlers.
            m_togSouce.isOn = PlayerPrefs.GetString("FMouseSwitch") == "true";
            m_togSouceBg.isOn = PlayerPrefs.GetString("BGSoundSwitch") == "true";
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__OnClick);
            m_togSouce.onValueChanged.AddListener(__Tog1Change1);
            m_togSouceBg.onValueChanged.AddListener(__Tog1Change2);
        }

        private void __Tog1Change1(bool bo) 
        {
            Debug.Log("A开关:" + bo);
            ToolsManager.Instance.PlayAudio(3, false);
            // The head sits at x 62 when on and -60 when off.
            m_tranHand1.transform.localPosition = bo ? new Vector3(62f, 0f, 0f) : new Vector3(-60f, 0f, 0f);
            PlayerPrefs.SetString("FMouseSwitch", bo ? "true" : "false");
            // Only turning the toggle off calls SwitchAudio; turning it on just saves the flag.
            if (!bo)
            {
                ToolsManager.Instance.SwitchAudio(false);
            }
        }

        private void __Tog1Change2(bool bo)
        {
            Debug.Log("B开关:" + bo);
            ToolsManager.Instance.PlayAudio(3, false);
            m_tranHand2.transform.localPosition = bo ? new Vector3(62f, 0f, 0f) : new Vector3(-60f, 0f, 0f);
            PlayerPrefs.SetString("BGSoundSwitch", bo ? "true" : "false");
            // PlayBgAudio runs on every change, on or off; after it, the off case calls
            // SwitchBgAudio(false).
            ToolsManager.Instance.PlayBgAudio(0, false);
            if (!bo)
            {
                ToolsManager.Instance.SwitchBgAudio(false);
            }
        }

        private void __OnClick() 
        {
            UIManager.Instance.HidePanel<PanelSetting>();
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
