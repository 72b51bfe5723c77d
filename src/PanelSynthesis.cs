/*
 * Shows the player's counts of the five dividend gods from godCounts in the shared data, next to a
 * synthesis button. Pressing synthesis only plays the click sound and shows a toast, and the close
 * button hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace drabeZa {
    public class PanelSynthesis : BasePanel
    {
        private List<Text> godCountTxts;
        private Button synthesisBtn;
        private Button closeBtn;
        private HB_JsonData data;
        public PanelSynthesis()
        {
            ABpath("Panel/PanelSynthesis");
        }

        protected override void _OnInit()
        {
            data =  Singleton<HB_DataManager>.Instance.data;
            godCountTxts = new List<Text>();
            // godCounts must hold at least five entries, one for each of the txt0 to txt4 labels.
            for (int i = 0; i < 5; i++)
            {
                godCountTxts.Add(m_myGo.transform.Find("bg/Bg/txtBg/txt"+i).GetComponent<Text>());
                godCountTxts[i].text = data.godCounts[i].ToString();
            }
            synthesisBtn = m_myGo.transform.Find("bg/Bg/SynthesisBtn").GetComponent<Button>();
            closeBtn = m_myGo.transform.Find("bg/goToCollection").GetComponent<Button>();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            // No counts are checked here, so the toast appears on every press.
            synthesisBtn.onClick.AddListener(()=> {
                ToolsManager.Instance.PlayAudio(0);
                welvabex.LyGames.showToast("未集齐5个分红神");
            });
            closeBtn.onClick.AddListener(() => {
                ToolsManager.Instance.PlayAudio(0);
                UIManager.Instance.HidePanel<PanelSynthesis>();
            });
        }

        protected override void _RemoveAtAll()
        {
        }
    }
}
