/*
 * Keeps the player's money, best score and two counters in memory and mirrors each one to
 * PlayerPrefs. Init must run first to load them. Each Income/Expenses call adds a non-negative
 * amount, also adding it to DataManager's matching running total. A negative amount is subtracted
 * only when the balance covers it. Either way the call raises the DataManager change event and
 * saves the changed value. Listeners receive money as a short string from __CountStringGold.
 */
using UnityEngine;
using UnityEngine.UI;

namespace drabeZa
{
    public class GoldHandle
    {
        /// <summary>
        /// Spending never takes this below zero, but SetGold can assign any value.
        /// </summary>
        private int m_myMoney;
        private int m_myBest;
        private int m_myParameter1;
        private int m_myParameter2;

        //-------------------------------------------外部接口-----------------------------
        public int GetParameter1()
        {
            return __GetParameter1();
        }

        public bool IncomeExpensesParameter1(int InEx) 
        {
            return __IncomeExpensesParameter1(InEx);
        }

        public int GetParameter2()
        {
            return __GetParameter2();
        }

        public bool IncomeExpensesParameter2(int InEx)
        {
            return __IncomeExpensesParameter2(InEx);
        }

        public int GetMyBest()
        {
            return m_myBest;
        }
        public void SetMyBest(int source)
        {
            __SetBest(source);
        }
        public int GetGold()
        {
            return __GetMoney();
        }
        public void SetGold(int i)
        {
            __SetGold(i);
        }
        public bool IncomeExpensesMoney(int InEx)
        {
            return __IncomeExpensesMoney(InEx);
        }
        public string GetStrGold()
        {
            return __GetStrGold();
        }
        public void Init()
        {
            __Init();
        }
        public string CountStringGold(int money)
        {
            return __CountStringGold(money);
        }
        public void SaveMoneyData()
        {
            __SaveMoneyData();
        }
        //-------------------------------------------内部逻辑-----------------------------
        private int __GetMoney()
        {
            return m_myMoney;
        }
        /// <summary>
        /// Overwrites the balance without firing a change event or touching MoneyExp, then saves
        /// all three values, not only money.
        /// </summary>
        private void __SetGold(int i) 
        {
            m_myMoney = i;
            __SaveMoneyData();
        }

        private int __GetParameter1()
        {
            return m_myParameter1;
        }

        private void __SetParameter1(int Parameter1)
        {
            m_myParameter1 = Parameter1;
        }

        private void __SetParameter2(int Parameter2)
        {
            m_myParameter2 = Parameter2;
        }

        private int __GetParameter2()
        {
            return m_myParameter2;
        }

        private string __GetStrGold()
        {
            return __CountStringGold(m_myMoney);
        }
        private void __SaveMoneyData()
        {
            __SaveMyMoney();
            __SaveMyParameter1();
            __SaveMyParameter2();
        }
        private bool __IncomeExpensesMoney(int InEx)
        {
            // Zero counts as income: it adds nothing, but it still fires the change event and
            // saves.
            if (InEx >= 0)
            {
                m_myMoney += InEx;
                // Only gains feed MoneyExp; spending leaves that total unchanged.
                DataManager.Instance.MoneyExp += InEx;
                DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                __SaveMyMoney();
            }
            else
            {
                // Example: with a balance of 50 and InEx of -80, 50 < 80, so nothing changes; the
                // event still fires with the unchanged string and false is returned. With InEx of
                // -50 the balance becomes exactly 0.
                if (m_myMoney >= Mathf.Abs(InEx))
                {
                    m_myMoney += InEx;
                    DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                    __SaveMyMoney();
                }
                else
                {
                    DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                    return false;
                }
            }
            return true;
        }

       private bool __IncomeExpensesParameter1(int InEx)
       {
            // Same rules as money, but the listener gets the raw int instead of a formatted
            // string.
            if (InEx >= 0)
            {
                m_myParameter1 += InEx;
                DataManager.Instance.Parameter1Exp += InEx;
                DataManager.Instance.InvokeParameter1Change(m_myParameter1);
                __SaveMyParameter1();
            }
            else
            {
                if (m_myParameter1 >= Mathf.Abs(InEx))
                {
                    m_myParameter1 += InEx;
                    DataManager.Instance.InvokeParameter1Change(m_myParameter1);
                    __SaveMyParameter1();
                }
                else
                {
                    DataManager.Instance.InvokeParameter1Change(m_myParameter1);
                    return false;
                }
            }
            return true;
        }

        private bool __IncomeExpensesParameter2(int InEx)
        {
            // Follows the first counter's rules, with its own running total, event and PlayerPrefs
            // key.
            if (InEx >= 0)
            {
                m_myParameter2 += InEx;
                DataManager.Instance.Parameter2Exp += InEx;
                DataManager.Instance.InvokeParameter2Change(m_myParameter2);
                __SaveMyParameter2();
            }
            else
            {
                if (m_myParameter2 >= Mathf.Abs(InEx))
                {
                    m_myParameter2 += InEx;
                    DataManager.Instance.InvokeParameter2Change(m_myParameter2);
                    __SaveMyParameter2();
                }
                else
                {
                    DataManager.Instance.InvokeParameter2Change(m_myParameter2);
                    return false;
                }
            }
            return true;
        }

        private void __Init()
        {
            __ReadMyData();
        }
        private void __SetBest(int source)
        {
            m_myBest = source;
            // The best score is saved right away and only here; __SaveMoneyData does not write it.
            PlayerPrefs.SetInt("MyBest", m_myBest);
        }
        private void __SaveMyMoney() 
        {
            PlayerPrefs.SetInt("MyMoney", m_myMoney);
        }
        private void __SaveMyParameter1()
        {
            PlayerPrefs.SetInt("MyParameter1", m_myParameter1);
        }
        private void __SaveMyParameter2()
        {
            PlayerPrefs.SetInt("MyParameter2", m_myParameter2);
        }
        private void __ReadMyData()
        {
            // PlayerPrefs.GetInt returns 0 for a key that was never saved, so a first run starts
            // every value at zero.
            m_myMoney = PlayerPrefs.GetInt("MyMoney");
            m_myBest = PlayerPrefs.GetInt("MyBest");
            m_myParameter1 = PlayerPrefs.GetInt("MyParameter1");
            m_myParameter2 = PlayerPrefs.GetInt("MyParameter2");
        }

        /// <summary>
        /// Above 1000 and under 500000 the amount is shown in thousands with one decimal, truncated
        /// rather than rounded. From 500000 up it is shown in millions. Example: 12345 gives
        /// int(123.45)=123, times 0.1 is 12.3, shown as "12.3K". 2500000 gives int(25.0)=25, so
        /// "2.5M". Exactly 1000 stays "1000", and negative amounts are printed unchanged.
        /// </summary>
        public string __CountStringGold(int _money)
        {
            string str1;

            float _Count = _money;
            str1 = _Count.ToString();
            if (_Count > 1000 && _Count < 500000)
                str1 = (((int)(_Count / 100f)) * 0.1f).ToString("0.0") + "K";
            else if (_Count >= 500000)
                str1 = (((int)(_Count / 100000f)) * 0.1f).ToString("0.0") + "M";
            return str1;
        }
    }
}
