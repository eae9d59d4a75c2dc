/*
 * The story dialogue window. It pauses the game and shows the lines StoryPanelMgr holds one at a
 * time: the speaking hero's head and name (none when the line's hero is not in the hero table)
 * and the text. Each click on btnNext shows the next line; after the last one the game goes on
 * and the battle panel comes back.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryUIPanel : BaseWindow
{
    public UIButton btnNext;
    public UISprite sprHead;
    public UILabel labName;
    public UILabel labContent;

    private List<DialogueConfig> _listDialogue;
    private int _nIndex;
    private bool _bInitListener;

    void OnEnable()
    {
        AddListener();
        Time.timeScale = 0f;
        _listDialogue = ISingleton<StoryPanelMgr>.Instance().ListDialogue;
        _nIndex = 0;
        ShowDialogue();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    private void AddListener()
    {
        if (_bInitListener)
            return;
        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnNext, OnClickBtnNext, "effect_click_btn");
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnNext);
    }

    void OnClickBtnNext(GameObject go)
    {
        _nIndex++;
        ShowDialogue();
    }

    private void ShowDialogue()
    {
        if (_listDialogue == null || _nIndex >= _listDialogue.Count)
        {
            // 对话结束，回到战斗界面
            Time.timeScale = 1f;
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_BATTLE_PANEL);
            return;
        }

        DialogueConfig dialogue = _listDialogue[_nIndex];
        SelectHeroConfig shc = ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigByHeroID(dialogue.nHeroID);
        sprHead.gameObject.SetActive(shc != null);
        if (shc != null)
        {
            sprHead.spriteName = shc.strHeroIcon;
        }
        labName.text = shc != null ? shc.strHeroName : string.Empty;
        labContent.text = dialogue.strContent;
    }
}
