/*
 * Empty skeleton: SetCom stores the shared MainMono, Init reaches __AddEvent, which registers
 * nothing, and RemoveAtAll does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace drabeZa
{
    public class Example
    {
        private MainMono Com;

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void Init() 
        {
            __Init();
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }


        private void __Init()
        {
            __AddEvent();
        }

        private void __AddEvent()
        {

        }

        private void __RemoveAtAll()
        {

        }
    }
}
