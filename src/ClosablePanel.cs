/*
 * Every panel built on this gets a close button. On init the Button on the closeBtn child is
 * looked up, events hook that button to __OnClose, and a click plays effect 0 and has UIManager
 * hide the panel registered under T. Each subclass only passes its own path string to ABpath and
 * names itself as T.
 */
using UnityEngine.UI;

namespace drabeZa
{
    /// <summary>
    /// A panel whose one control, closeBtn, hides it.
    /// </summary>
    public class ClosablePanel<T> : BasePanel where T : IBasePanel
    {
        private Button m_btnClose;

        protected override void _OnInit()
        {
            m_btnClose = m_myTran.Find("closeBtn").GetComponent<Button>();
        }

        protected override void _AddEvent()
        {
            // Calling base._AddEvent first keeps whatever event setup the base class does.
            base._AddEvent();
            m_btnClose.onClick.AddListener(__OnClose);
        }

        private void __OnClose()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<T>();
        }
    }

    /// <summary>
    /// Each subclass names itself as T, so HidePanel&lt;T&gt; finds the entry that
    /// ShowPanel&lt;T&gt; stored under that type. Naming another panel type here would close that
    /// panel instead.
    /// </summary>
    public class PanelDividends : ClosablePanel<PanelDividends>
    {
        public PanelDividends()
        {
            ABpath("Panel/PanelDividends");
        }
    }

    public class PanelWithdraw : ClosablePanel<PanelWithdraw>
    {
        public PanelWithdraw()
        {
            ABpath("Panel/PanelWithdraw");
        }
    }

    public class PanelRaiders : ClosablePanel<PanelRaiders>
    {
        public PanelRaiders()
        {
            ABpath("Panel/PanelRaiders");
        }
    }

    public class PanelTurntable : ClosablePanel<PanelTurntable>
    {
        public PanelTurntable()
        {
            ABpath("Panel/PanelTurntable");
        }
    }

    /// <summary>
    /// The withdrawal panel that PanelMain opens when its countdown reaches zero.
    /// </summary>
    public class PanelGetGod : ClosablePanel<PanelGetGod>
    {
        public PanelGetGod()
        {
            ABpath("Panel/PanelGetGod");
        }
    }

    public class PanelRainTip : ClosablePanel<PanelRainTip>
    {
        public PanelRainTip()
        {
            ABpath("Panel/PanelRainTip");
        }
    }
}
