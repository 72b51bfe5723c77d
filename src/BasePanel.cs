/*
 * Base class for UI panels. A subclass sets its asset path with ABpath, usually in its
 * constructor. Create then asks UIManager for the GameObject and runs the _OnInit, _OnShow and
 * _AddEvent hooks in that order. DestroyMyself runs _OnDestroy and then destroys the object.
 * Subclasses override the protected hooks, not the public wrappers.
 */
using UnityEngine;

namespace drabeZa
{
    public enum panelLevel
    { 
        Normal,
        Tips
    }

    public class BasePanel : IBasePanel
    {
        public GameObject m_myGo;
        public Transform m_myTran;
        protected MainMono Com;
        protected string m_path;
        protected panelLevel m_level;
        public void ABpath(string str)
        {
            m_path = str;
        }
        public void SetLevel(panelLevel _level)
        {
            m_level = _level;
        }
        public void Create(panelLevel _level)
        {
            __CreateMyself(m_path, _level);
        }
        public void RemoveAtAll()
        {
            _RemoveAtAll();
        }
        public void DestroyMyself()
        {
            _DestroyMyself();
        }
        public void SetCom(MainMono com)
        {
            Com = com;
        }
        public void OnShow()
        {
            _OnShow();
        }

        protected virtual void __CreateMyself(string str, panelLevel level) 
        {
            // The object is built only on the first Create. Later calls reuse it but still run all
            // three hooks again.
            if (m_myGo == null)
            {
                m_myGo = UIManager.Instance.CreatePanel(str, level);
                m_myTran = m_myGo.transform;
            }
            _OnInit();
            _OnShow();
            _AddEvent();
        }
        protected virtual void _OnInit() { }
        protected virtual void _OnShow() { }
        protected virtual void _RemoveAtAll() { }
        protected virtual void _AddEvent() { }
        protected virtual void _OnDestroy() { }
        protected virtual void _DestroyMyself() 
        {
            _OnDestroy();
            GameObject.Destroy(m_myGo);
            // Clearing the reference lets a later Create build a new object.
            m_myGo = null;
        }
    }
}
