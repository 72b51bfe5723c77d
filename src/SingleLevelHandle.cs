/*
 * Builds and tears down a single level. SetCom must run before EnterGame because it fills the
 * table of twelve index pairs that levels draw from. EnterGame loads the Map0 prefab, hands it to
 * MainManager with a RopeData built from the level, and refreshes the level text. ExitGame removes
 * the map, destroys it and frees unused resources.
 */
using System.Collections.Generic;
using UnityEngine;

namespace drabeZa
{
    public class SingleLevelHandle
    {
        private MainMono Com;
        private GameObject m_objMap;
        /// <summary>
        /// Entries 0-5 use only indices 1 to 3, and entries 6-11 each involve index 4, so the range
        /// given to Random.Range in __GetExc picks the allowed set.
        /// </summary>
        private List<Exchange> listExc;
        public void SetCom(MainMono com)
        {
            __SetCom(com);
        }
        public void Init()
        {
            __Init();
        }
        public void EnterGame(int level)
        {
            __EnterGame(level);
        }
        public void ExitGame()
        {
            __ExitGame();
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        private void __Init()
        {

        }
        private void __SetCom(MainMono com)
        {
            Com = com;
            // Rebuilt on each call, so calling SetCom again replaces the table.
            listExc = new List<Exchange>();
            Exchange a = new Exchange();
            a.index1=1;
            a.index2 = 2;
            listExc.Add(a);
            Exchange b = new Exchange();
            b.index1 = 2;
            b.index2 = 1;
            listExc.Add(b);

            Exchange c = new Exchange();
            c.index1 = 1;
            c.index2 = 3;
            listExc.Add(c);
            Exchange d = new Exchange();
            d.index1 = 2;
            d.index2 = 3;
            listExc.Add(d);

            Exchange e = new Exchange();
            e.index1 = 3;
            e.index2 = 1;
            listExc.Add(e);
            Exchange g = new Exchange();
            g.index1 = 3;
            g.index2 = 2;
            listExc.Add(g);

            Exchange f = new Exchange();
            f.index1 = 3;
            f.index2 = 4;
            listExc.Add(f);
            Exchange h = new Exchange();
            h.index1 = 4;
            h.index2 = 1;
            listExc.Add(h);

            Exchange i = new Exchange();
            i.index1 = 4;
            i.index2 = 2;
            listExc.Add(i);
            Exchange j = new Exchange();
            j.index1 = 4;
            j.index2 = 3;
            listExc.Add(j);

            Exchange k = new Exchange();
            k.index1 = 1;
            k.index2 = 4;
            listExc.Add(k);
            Exchange l = new Exchange();
            l.index1 = 2;
            l.index2 = 4;
            listExc.Add(l);
        }
        private void __EnterGame(int level)
        {
            m_objMap = ToolsManager.Instance.ResourcesLoad("Map/Map0");
            MainManager.Instance.SetMap(m_objMap);
            MainManager.Instance.SetMapData(LevelRopeDataHandle(level));
            UIManager.Instance.RefreshLevel();
        }
        private void __ExitGame()
        {
            MainManager.Instance.RemoveAtAllMap();
            ToolsManager.Instance.DestroyObj(m_objMap);
            // After the map is destroyed, unused assets are unloaded and a garbage collection is
            // forced.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        private RopeData LevelRopeDataHandle(int level)
        {
            // Levels from 50 up reuse index 49, so both level tables need at least 50 entries; a
            // negative level is not clamped.
            if (level >= 50)
            {
                level = 49;
            }
            int num=CommonHandle.RopeNum[level];
            int exc = CommonHandle.RopeExc[level];
            RopeData rd = new RopeData();
            // num is the count of active slots: 2 turns on slots 1-2, 3 turns on 1-3 and 4 turns
            // on 1-4, while slot 0 stays off. Any other num leaves activity unassigned but still
            // builds pairs.
            switch (num)
            {
                case 2:
                    rd.activity = new List<bool> { false, true, true, false, false };
                    break;
                case 3:
                    rd.activity = new List<bool> { false, true, true, true, false };
                    break;
                case 4:
                    rd.activity = new List<bool> { false, true, true, true, true };
                    break;
                default:
                    Debug.Log("意外数据类型");
                    break;

            }
            // exc sets how many pairs are produced, one per step.
            rd.data = __GetExcs(exc, num);
            return rd;
        }

        private List<Exchange> __GetExcs(int max,int num)
        {
            List<Exchange> list = new List<Exchange>();
            for (int i = 0; i < max; i++)
            {   
                list.Add(__GetExc(i,num));
            }
            return list;
        }

        private Exchange __GetExc(int cur, int num)
        {
            // With two slots, the steps alternate between (1,2) and (2,1); e.g. exc 3 gives
            // (1,2),(2,1),(1,2).
            if (num == 2)
            {
                if (cur % 2==0)
                {
                    return listExc[0];
                }
                else
                {
                    return listExc[1];
                }
            }
            else if(num == 3)
            {
                // With three slots, the first two steps are fixed as (1,2) then (1,3). Later steps
                // are random among entries 0-5, since the int upper bound of Random.Range is
                // excluded.
                if (cur==0)
                {
                    return listExc[0];
                }
                else if(cur == 1) 
                {
                    return listExc[2];
                }
                else
                {
                    return listExc[Random.Range(0,6)];
                }
            }
            else if (num == 4)
            {
                // With four slots, there are three fixed steps, (1,2), (1,3) and (4,1), then
                // random picks over all twelve entries.
                if (cur == 0)
                {
                    return listExc[0];
                }
                else if (cur == 1)
                {
                    return listExc[2];
                }
                else if(cur==2)
                {
                    return listExc[7];
                }
                else
                {
                    return listExc[Random.Range(0, 12)];
                }
            }

            // Any other num falls back to the first pair.
            return listExc[0];
        }

        private void __RemoveAtAll()
        {

        }
    }
}
