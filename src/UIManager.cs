/*
 * Keeps one panel object per type in m_dicPanel, made the first time ShowPanel sees the type and
 * reused after that. ShowPanel passes the panel Com and has it create itself at a level.
 * CreatePanel puts a loaded prefab copy under that level's layer, and HidePanel tears the panel
 * down while leaving it registered. GetPanel and the forwarding calls reach a panel only while it
 * counts as open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace drabeZa
{
    /// <summary>
    /// Opens and closes panels under one UI root, one layer a panelLevel, and hands on to the
    /// panels that are open.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private MainMono Com;
        private Transform m_tranRoot;
        private Dictionary<Type, IBasePanel> m_dicPanel = new Dictionary<Type, IBasePanel>();

        public void SetCom(MainMono com)
        {
            Com = com;
        }
        public GameObject CreatePanel(string path, panelLevel level)
        {
            return __CreatePanel(path, level);
        }
        public void ShowPanel<T>(panelLevel level) where T : IBasePanel, new()
        {
            __ShowPanel<T>(level);
        }
        public void HidePanel<T>() where T : IBasePanel
        {
            __HidePanel<T>();
        }
        /// <summary>
        /// The panel of type T while it is open, else null.
        /// </summary>
        public T GetPanel<T>() where T : BasePanel
        {
            IBasePanel panel;
            m_dicPanel.TryGetValue(typeof(T), out panel);
            T open = panel as T;
            // A panel that was never shown, or one whose m_myGo is null, comes back null.
            return open != null && open.m_myGo != null ? open : null;
        }
        public void RefreshLevel()
        {
            // Panels that are not open are skipped.
            GetPanel<PanelMain>()?.RefreshLevel();
            GetPanel<PanelRedPacketMain>()?.RefreshLevel();
        }
        public void SetRedEnvelopeCur(float cur)
        {
            GetPanel<PanelRedEnvelope>()?.SetCur(cur);
        }

        private GameObject __CreatePanel(string path, panelLevel level)
        {
            if (m_tranRoot == null)
            {
                // One layer a level in panelLevel order, so Tips lies above Normal.
                m_tranRoot = new GameObject("UIRoot").transform;
                foreach (string name in Enum.GetNames(typeof(panelLevel)))
                {
                    new GameObject(name).transform.SetParent(m_tranRoot);
                }
            }
            GameObject go = ToolsManager.Instance.ResourcesLoad(path);
            // level.ToString() gives the enum name, which is also the layer's name:
            // panelLevel.Tips goes under UIRoot/Tips.
            go.transform.SetParent(m_tranRoot.Find(level.ToString()));
            return go;
        }

        private void __ShowPanel<T>(panelLevel level) where T : IBasePanel, new()
        {
            IBasePanel panel;
            if (!m_dicPanel.TryGetValue(typeof(T), out panel))
            {
                panel = new T();
                m_dicPanel.Add(typeof(T), panel);
            }
            // Com is passed on every show, so a reused panel object still gets it.
            panel.SetCom(Com);
            panel.Create(level);
        }

        private void __HidePanel<T>() where T : IBasePanel
        {
            IBasePanel panel;
            // Hiding a type that was never shown does nothing.
            if (m_dicPanel.TryGetValue(typeof(T), out panel))
            {
                panel.RemoveAtAll();
                panel.DestroyMyself();
            }
        }
    }
}
