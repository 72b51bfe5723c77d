using System;
using System.Collections.Generic;
using UnityEngine;

namespace drabeZa
{
    /// <summary>
    /// Runs the frame and one-second calls, starts levels and keeps the rope play: which rope
    /// lies in which slot, and the crossings still to undo, newest last.
    /// </summary>
    public class MainManager : Singleton<MainManager>
    {
        public GameState State = GameState.Stop;
        private MainMono Com;
        private List<Action> m_listUpdate = new List<Action>();
        private List<Action> m_listOneSecond = new List<Action>();
        private float m_fSecond;
        private GameObject m_objMap;
        private RopeData m_ropeData;
        // Slots 1 to 4; index 0 is unused, as in RopeData.activity.
        private Transform[] m_arrSlotRope = new Transform[5];
        private Vector3[] m_arrSlotPos = new Vector3[5];
        private List<Exchange> m_listExc = new List<Exchange>();
        private Transform m_dragObj;
        private int m_intPickSlot;
        private bool m_isPass;

        public void SetCom(MainMono com)
        {
            Com = com;
        }
        public void Update()
        {
            __Update();
        }
        /// <summary>
        /// Runs every frame while State is Runtime.
        /// </summary>
        public void RegisterUpdate(Action action)
        {
            m_listUpdate.Add(action);
        }
        /// <summary>
        /// Runs once a second in any state.
        /// </summary>
        public void RegisterOneSecond(Action action)
        {
            m_listOneSecond.Add(action);
        }
        public void UnregisterOneSecond(Action action)
        {
            m_listOneSecond.Remove(action);
        }
        public void StateGame()
        {
            __StateGame();
        }
        public void SetMap(GameObject map)
        {
            m_objMap = map;
        }
        public void SetMapData(RopeData rd)
        {
            __SetMapData(rd);
        }
        public void SetDragObj(Transform dragObj)
        {
            m_dragObj = dragObj;
        }
        public void PickBoxHandle()
        {
            m_intPickSlot = Array.IndexOf(m_arrSlotRope, m_dragObj);
        }
        public void SetDragObjPos(Vector3 pos)
        {
            m_dragObj.position = pos;
        }
        public void MouseUpHandle()
        {
            __MouseUpHandle();
        }
        public void ClickBox(Transform box)
        {
            __ClickBox();
        }
        public void RemoveAtAllMap()
        {
            m_objMap = null;
            m_dragObj = null;
            m_listExc.Clear();
        }

        private void __Update()
        {
            if (State == GameState.Runtime)
            {
                foreach (Action action in m_listUpdate.ToArray())
                {
                    action();
                }
            }
            m_fSecond += Time.deltaTime;
            if (m_fSecond >= 1f)
            {
                m_fSecond -= 1f;
                foreach (Action action in m_listOneSecond.ToArray())
                {
                    action();
                }
            }
        }

        private void __StateGame()
        {
            if (m_objMap != null)
            {
                Com.GetSingleLevelHandle().ExitGame();
            }
            Com.GetSingleLevelHandle().EnterGame(PlayerPrefs.GetInt("CurLevel", 0));
        }

        private void __SetMapData(RopeData rd)
        {
            m_ropeData = rd;
            m_isPass = false;
            m_listExc.Clear();
            // Rope i rests on slot i in the map, which sets where the slots are.
            for (int i = 1; i < m_arrSlotRope.Length; i++)
            {
                m_arrSlotRope[i] = m_objMap.transform.Find("Rope" + i);
                m_arrSlotRope[i].gameObject.SetActive(rd.activity[i]);
                m_arrSlotPos[i] = m_arrSlotRope[i].position;
            }
            foreach (Exchange exc in rd.data)
            {
                __Swap(exc.index1, exc.index2);
                m_listExc.Add(exc);
            }
        }

        /// <summary>
        /// The rope in slot a moves into slot b and the rope there takes slot a.
        /// </summary>
        private void __Swap(int a, int b)
        {
            Transform rope = m_arrSlotRope[a];
            m_arrSlotRope[a] = m_arrSlotRope[b];
            m_arrSlotRope[b] = rope;
            m_arrSlotRope[a].position = m_arrSlotPos[a];
            m_arrSlotRope[b].position = m_arrSlotPos[b];
        }

        /// <summary>
        /// The piece lands in the active slot nearest it; on a solved level it goes back. A move
        /// that reverses the newest crossing undoes it, any other move is a new crossing.
        /// </summary>
        private void __MouseUpHandle()
        {
            int from = m_intPickSlot;
            int to = from;
            float x = m_dragObj.position.x;
            for (int i = 1; i < m_arrSlotPos.Length; i++)
            {
                if (!m_isPass && m_ropeData.activity[i] && Mathf.Abs(m_arrSlotPos[i].x - x) < Mathf.Abs(m_arrSlotPos[to].x - x))
                {
                    to = i;
                }
            }
            __Swap(from, to);
            if (from == to)
            {
                return;
            }
            Exchange last = m_listExc.Count > 0 ? m_listExc[m_listExc.Count - 1] : null;
            if (last != null && last.index1 == to && last.index2 == from)
            {
                m_listExc.RemoveAt(m_listExc.Count - 1);
            }
            else
            {
                m_listExc.Add(new Exchange { index1 = from, index2 = to });
            }
            if (m_listExc.Count == 0)
            {
                m_isPass = true;
                PlayerPrefs.SetInt("CurLevel", PlayerPrefs.GetInt("CurLevel", 0) + 1);
                UIManager.Instance.GetPanel<PanelMain>().CheckIsGetGod();
            }
        }

        private void __ClickBox()
        {
            if (m_isPass)
            {
                UIManager.Instance.GetPanel<PanelMain>().ShowRedPacket();
                __StateGame();
            }
        }
    }
}
