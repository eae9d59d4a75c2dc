/*
 * Record for one dialogue line: level, hero, text.
 */
using UnityEngine;

public class DialogueConfig{

    public int nID;
    public int nLevelID;
    public int nHeroID;

    public string strContent = string.Empty;
}
