/*
 * Keeps three experience counts and three change events. Since an event can only be raised inside
 * its own class, the Invoke methods let other code raise them.
 */
using System;

namespace drabeZa
{
    /// <summary>
    /// Experience totals of GoldHandle's coins and counters, and an event for each change.
    /// </summary>
    public class DataManager : Singleton<DataManager>
    {
        public int MoneyExp;
        public int Parameter1Exp;
        public int Parameter2Exp;
        public event Action<string> MoneyChange;
        public event Action<int> Parameter1Change;
        public event Action<int> Parameter2Change;

        public void InvokeMoneyChange(string money)
        {
            // With no subscriber, the call does nothing.
            MoneyChange?.Invoke(money);
        }
        public void InvokeParameter1Change(int parameter1)
        {
            Parameter1Change?.Invoke(parameter1);
        }
        public void InvokeParameter2Change(int parameter2)
        {
            Parameter2Change?.Invoke(parameter2);
        }
    }
}
