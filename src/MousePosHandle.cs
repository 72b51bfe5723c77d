/*
 * Turns left-button presses into picking and dragging of scene objects. Init registers __Update
 * with MainManager's update loop. On a press it first checks whether the pointer is over UI; if
 * not, it raycasts. A hit on a non-"Box" collider starts a drag, and a "Box" hit goes to
 * MainManager.ClickBox. While picking, each frame sends a clamped position to
 * MainManager.SetDragObjPos. Release ends the drag and calls MainManager.MouseUpHandle.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace drabeZa
{
    public class MousePosHandle
    {
        private MainMono Com;
        private Vector2 m_v2Scene;
        private bool m_isDraw;
        private Transform dragGameObject;
        private LayerMask canDrag;
        public LayerMask canDrag2;
        private Vector3 offset;
        private bool isPicking;
        private Vector3 targetScreenPoint;
        private Vector3 m_v3LastPos;
        /// <summary>
        /// Set on each press and cleared on release, so a press that began over UI blocks dragging
        /// until the button is released.
        /// </summary>
        private bool m_isEnterUI;
        public void Init()
        {
            __Init();
        }
        public void SetCom(MainMono com)
        {
            __SetCom(com);
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        public bool GetIsPicking()
        {
            return isPicking;
        }

        public void __Init()
        {
            MainManager.Instance.RegisterUpdate(__Update);
            m_v2Scene = new Vector2(Screen.width, Screen.height);
            // Raycasts in CheckGameObject hit only colliders in the layers of this mask.
            canDrag = 512;
        }

        public void __SetCom(MainMono com)
        {
            Com = com;
        }


        private void __Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                __EnterUICheck();
                if (!m_isEnterUI)
                {
                    if (CheckGameObject()==true)
                    {
                        // The offset keeps the grab point. The mouse is projected at the object's
                        // screen depth, which CheckGameObject stored in targetScreenPoint just
                        // before this line.
                        offset = dragGameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z)); //物体和鼠标偏移值
                        m_v3LastPos = dragGameObject.position;
                    }
                    
                }
                
            }
            if (!m_isEnterUI)
            {
                if (isPicking)
                {
                    Vector3 currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z);
                    Vector3 currentPositon = Camera.main.ScreenToWorldPoint(currentScreenPoint) + offset;//前一点值+偏移
                    // The drag is confined to x between -1.2 and 1.2, at a fixed y and z of 1.6,
                    // the same values set on pick-up.
                    currentPositon.x = Mathf.Clamp(currentPositon.x, -1.2f, 1.2f);
                    currentPositon.y = 1.6f;
                    currentPositon.z = 1.6f;
                    MainManager.Instance.SetDragObjPos(currentPositon);
                }
            }
            
            if (Input.GetMouseButtonUp(0))
            {
                isPicking = false;
                if (!m_isEnterUI)
                {
                    if (dragGameObject != null)
                    {
                        MainManager.Instance.MouseUpHandle();
                        dragGameObject = null;
                    }

                }
                // Reset after the release handling so the next press checks UI again.
                m_isEnterUI = false;
            }

            if (isPicking)
            {
                m_v3LastPos = dragGameObject.position;
            }
        }

        private void __EnterUICheck()
        {
            // Touch 0's finger; with no touch (a mouse on desktop or in the editor), -1, the left button.
            int fingerId = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;
            m_isEnterUI = EventSystem.current.IsPointerOverGameObject(fingerId);
        }

        //检查鼠标点击的位置是否有物体
        private bool CheckGameObject() 
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f, canDrag)) //射线投射
            {
                // Any collider in the mask that is not tagged Box can be dragged. Box hits count
                // as clicks and return false, so no offset is taken.
                if (hit.collider.tag != "Box")
                {
                    isPicking = true;
                    dragGameObject = hit.collider.gameObject.transform;
                    MainManager.Instance.SetDragObj(dragGameObject);
                    Vector3 newpos = dragGameObject.position;
                    newpos.y = 1.6f;
                    newpos.z = 1.6f;
                    MainManager.Instance.SetDragObjPos(newpos);
                    MainManager.Instance.PickBoxHandle();
                    targetScreenPoint = Camera.main.WorldToScreenPoint(dragGameObject.position);
                    return true;
                }
                else 
                {
                    if (hit.collider.tag == "Box")
                    {
                        MainManager.Instance.ClickBox(hit.collider.transform);
                    }
                }
                
            }
            return false;
        }


        private void __RemoveAtAll() 
        {

        }
    }
}
