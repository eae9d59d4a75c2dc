/*
 * Helpers shared by the whole game. Table parsers pass every cell through StringIsNullOrEmpty,
 * which turns an empty cell into "0". Buttons and toggles get their click handlers through
 * UIEventListener with a click sound played first (the ordinary button sound unless another is
 * named); a toggle's select handler hears the toggle's value each time it changes. The remove
 * calls take off exactly what the add calls put on. The other helpers cast a 2D ray (drawing it
 * when asked), set an animator flag, put an object under a parent, colour text with NGUI markup
 * and play the press sound of a button. GetCrypto is where downloaded asset bundles would be
 * decrypted: no decryption is done here, the bytes are handed on unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UtilityFunction
{
    // 按钮和开关上挂的点击回调，移除时用
    private static Dictionary<GameObject, UIEventListener.VoidDelegate> clickHandlers_ = new Dictionary<GameObject, UIEventListener.VoidDelegate>();
    // 开关上挂的选中回调，移除时用
    private static Dictionary<UIToggle, EventDelegate> selectHandlers_ = new Dictionary<UIToggle, EventDelegate>();

    public static string StringIsNullOrEmpty(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return "0";
        }
        return str;
    }

    #region button / toggle
    public static void AddButtonClickListener(UIButton btn, UIEventListener.VoidDelegate onClick, string effectName = UIResourcePath.EFFECT_CLICK_BUTTON)
    {
        AddClickListener(btn.gameObject, onClick, effectName);
    }

    public static void RemoveButtonClickListener(UIButton btn)
    {
        RemoveClickListener(btn.gameObject);
    }

    public static void AddToggleClickListener(UIToggle tog, UIEventListener.VoidDelegate onClick = null, string effectName = UIResourcePath.EFFECT_CLICK_BUTTON)
    {
        AddClickListener(tog.gameObject, onClick, effectName);
    }

    public static void RemoveToggleClickListener(UIToggle tog)
    {
        RemoveClickListener(tog.gameObject);
    }

    public static void AddToggleSelectListener(UIToggle tog, UIEventListener.BoolDelegate onSelect, string effectName = UIResourcePath.EFFECT_CLICK_BUTTON)
    {
        RemoveToggleSelectListener(tog);
        EventDelegate ed = new EventDelegate(delegate()
        {
            bool bSelect = tog.value;
            if (bSelect)
            {
                PlaySound(effectName);
            }
            if (onSelect != null)
            {
                onSelect(tog.gameObject, bSelect);
            }
        });
        selectHandlers_[tog] = ed;
        EventDelegate.Add(tog.onChange, ed);
    }

    public static void RemoveToggleSelectListener(UIToggle tog)
    {
        EventDelegate ed;
        if (selectHandlers_.TryGetValue(tog, out ed))
        {
            EventDelegate.Remove(tog.onChange, ed);
            selectHandlers_.Remove(tog);
        }
    }

    public static void OnPressHandleEvent(GameObject go, bool press)
    {
        if (press)
        {
            PlaySound(UIResourcePath.EFFECT_CLICK_BUTTON);
        }
    }

    static void AddClickListener(GameObject go, UIEventListener.VoidDelegate onClick, string effectName)
    {
        RemoveClickListener(go);
        UIEventListener.VoidDelegate handler = delegate(GameObject obj)
        {
            PlaySound(effectName);
            if (onClick != null)
            {
                onClick(obj);
            }
        };
        clickHandlers_[go] = handler;
        UIEventListener.Get(go).onClick += handler;
    }

    static void RemoveClickListener(GameObject go)
    {
        UIEventListener.VoidDelegate handler;
        if (clickHandlers_.TryGetValue(go, out handler))
        {
            UIEventListener.Get(go).onClick -= handler;
            clickHandlers_.Remove(go);
        }
    }

    static void PlaySound(string effectName)
    {
        if (!string.IsNullOrEmpty(effectName))
        {
            ISingleton<SoundManager>.Instance().PlayAudio(effectName);
        }
    }
    #endregion

    public static RaycastHit2D PhysicsRayCast(Vector2 origin, Vector2 direction, float distance, LayerMask layerMask, bool bDrawLine, Color color)
    {
        if (bDrawLine)
        {
            Debug.DrawLine(origin, origin + direction * distance, color);
        }
        return Physics2D.Raycast(origin, direction, distance, layerMask.value);
    }

    public static void UpdateAnimatorBool(Animator animator, string name, bool value)
    {
        if (animator != null)
        {
            animator.SetBool(name, value);
        }
    }

    // 挂到父节点下，位置归零，缩放还原
    public static void SetParentAndResetSetScale(GameObject child, GameObject parent)
    {
        Transform t = child.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        GameObject go = GameObject.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // NGUI 颜色标签：[rrggbb]文字[-]
    public static string AddColorTag(object text, string color)
    {
        return "[" + color + "]" + text + "[-]";
    }

    public static byte[] GetCrypto(byte[] data)
    {
        return data;
    }
}
