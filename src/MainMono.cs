/*
 * Starts the game from Unity's lifecycle. Awake hands this component to MainManager and UIManager
 * and builds the three handlers. Start applies the saved sound switches, starts the music and
 * opens two panels, and Update ticks the managers each frame. Awake runs before Start, so Com is
 * set before ShowPanel passes it on to the panels.
 */
using UnityEngine;

namespace drabeZa
{
    /// <summary>
    /// The start, loaded with the scene: makes the handlers, opens the hub and the ticker, and
    /// drives the managers every frame.
    /// </summary>
    public class MainMono : MonoBehaviour
    {
        private MousePosHandle m_mousePosHandle;
        private SingleLevelHandle m_singleLevelHandle;
        private GoldHandle m_goldHandle;

        public SingleLevelHandle GetSingleLevelHandle()
        {
            return m_singleLevelHandle;
        }
        public GoldHandle GetGoldHandle()
        {
            return m_goldHandle;
        }

        private void Awake()
        {
            MainManager.Instance.SetCom(this);
            UIManager.Instance.SetCom(this);
            m_mousePosHandle = new MousePosHandle();
            m_mousePosHandle.SetCom(this);
            m_mousePosHandle.Init();
            m_singleLevelHandle = new SingleLevelHandle();
            m_singleLevelHandle.SetCom(this);
            m_singleLevelHandle.Init();
            m_goldHandle = new GoldHandle();
            m_goldHandle.Init();
        }

        private void Start()
        {
            // A missing switch counts as on.
            ToolsManager.Instance.SwitchAudio(PlayerPrefs.GetString("FMouseSwitch") != "false");
            // Only the exact saved string "false" mutes; any other value leaves the sound playing.
            ToolsManager.Instance.SwitchBgAudio(PlayerPrefs.GetString("BGSoundSwitch") != "false");
            ToolsManager.Instance.PlayBgAudio(0);
            UIManager.Instance.ShowPanel<PanelRedPacketMain>(panelLevel.Normal);
            UIManager.Instance.ShowPanel<PanelScrollTip>(panelLevel.Tips);
        }

        private void Update()
        {
            // MainManager runs before ToolsManager, so a DelayCall(0, ...) made from an update
            // action fires in this same frame.
            MainManager.Instance.Update();
            ToolsManager.Instance.Update();
        }
    }
}
