/*
 * Creates dialog instances from a template object that arrives through DownLoadCallBack and tracks
 * each one in dialogList_ so it can be destroyed singly or all at once. Both create methods return
 * null until a successful download has stored the template. The list's size sets each new dialog's
 * z offset, so each dialog created later sits further along the negative z axis.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class DialogManager : ISingleton<DialogManager>
{
    private UnityEngine.Object dialogTempalte_ = null;
    private List<SimpleDialog> dialogList_ = new List<SimpleDialog>();
    public DialogManager()
    {
    }


    

    /// <summary>
    /// 创建点击后销毁的对话框。
    /// </summary>
    /// <param name="root">对话框的父目录.</param>
    /// <param name="etype">对话框类型.</param>
    public SimpleDialog CreateNormalDialog(Transform root, DialogType etype)
    {
        if (dialogTempalte_ == null)
        {
            return null;
        }
        GameObject go = UnityEngine.Object.Instantiate(dialogTempalte_) as GameObject;
        go.transform.parent = root;
        go.transform.localScale = Vector3.one;
        go.transform.localEulerAngles = Vector3.zero;
        Vector3 pos = root.localPosition;
        // With root z 0 and two tracked dialogs this gives z -300; CreateSimpleDialog spaces
        // dialogs by 10 instead, giving -30.
        go.transform.localPosition = new Vector3(pos.x, pos.y, -(pos.z + (dialogList_.Count + 1) * 100));
        SimpleDialog dialog = go.GetComponent<SimpleDialog>();
        // Requires the template to carry a SimpleDialog component.
        dialog.DestoryOnClick(true);
        dialogList_.Add(dialog);
        return dialog;
    }
    /// <summary>
    /// 创建一个简单的对话框。
    /// </summary>
    /// <returns>The simple dialog.</returns>
    /// <param name="root">根目录.</param>
    public SimpleDialog CreateSimpleDialog(Transform root)
    {
        if (dialogTempalte_ == null)
        {
            return null;
        }
        GameObject go = UnityEngine.Object.Instantiate(dialogTempalte_) as GameObject;
        go.transform.parent = root;
        go.transform.localScale = Vector3.one;
        go.transform.localEulerAngles = Vector3.zero;
        Vector3 pos = root.localPosition;
        go.transform.localPosition = new Vector3(pos.x, pos.y, -(pos.z + (dialogList_.Count + 1) * 10));
        SimpleDialog dialog = go.GetComponent<SimpleDialog>();
        dialogList_.Add(dialog);
        return dialog;
    }

    public void DownLoadCallBack(UnityEngine.Object obj, DownLoadResult result)
    {
        if (obj != null && result == DownLoadResult.EN_DLOAD_SUCCESS)
        {
            dialogTempalte_ = obj;
        }
    }

    public void DestoryDialog(SimpleDialog dialog, float time = 0)
    {
        if (dialog == null)
        {
            return;
        }
        if (dialogList_.Contains(dialog))
        {
            // Only tracked dialogs are destroyed; removal from the list is immediate even when
            // destruction is delayed by time seconds.
            UnityEngine.Object.Destroy(dialog.gameObject, time);
            dialogList_.Remove(dialog);
        }
    }

    public void DestoryAllDialog()
    {
        if (dialogList_ != null)
        {
            foreach (SimpleDialog dialog in dialogList_)
            {
                // Destroys at once rather than at frame end; the list is emptied afterwards.
                UnityEngine.Object.DestroyImmediate(dialog.gameObject);
            }
        }
        dialogList_.Clear();
    }

}
