/*
 * When a collider tagged "Hero" enters, looks up the dialogue list for nLevel and, if one exists,
 * shows it in the story panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class StartStoryObject : MonoBehaviour {

    public int nLevel;


    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Hero")
        {
            List<DialogueConfig> pDialogueConfig = ISingleton<DialogueConfigMgr>.Instance().getLevelDialogue(nLevel);
            if (null != pDialogueConfig)
            {
                ISingleton<StoryPanelMgr>.Instance().ShowStoryPanel(pDialogueConfig);
            }
        }
    }
}
