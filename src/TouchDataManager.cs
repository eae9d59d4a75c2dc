/*
 * Listens for touch-begin events, turns the current pointer position into a camera ray stored in
 * Gunsight, and stops early when the touch lands on the UI.
 */
using UnityEngine;

//触屏
public class TouchDataManager : ISingleton<TouchDataManager>
{
    Ray Gunsight;
    bool Isremove_ = false;

    public void AddListen()
    {
        // AddListen registers every time it is called and clears the flag, so RemoveListen can run
        // again afterwards.
        Isremove_ = false;
        Messenger.AddListener<Vector3>(OnTouchBeginHandleEvent, SystemEventType.EN_TOUCH_EVENT_BEGIN);
    }
    public void RemoveListen()
    {
        if (Isremove_ == true)
            return;

        Messenger.RemoveListener<Vector3>(OnTouchBeginHandleEvent, SystemEventType.EN_TOUCH_EVENT_BEGIN);
        Isremove_ = true;
    }

    private void OnTouchBeginHandleEvent(Vector3 mouseposition)
    {
        // The ray comes from Input.mousePosition, not from the mouseposition argument.
        Gunsight = Camera.main.ScreenPointToRay(Input.mousePosition);
        //UI不响应 
        if (UICamera.isOverUI)
        {
            Logger.i("您点击到了UI层");
            return;
        }
    }
}
