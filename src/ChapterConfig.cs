/*
 * Record for one chapter: name, star and diamond requirements, type.
 */
using UnityEngine;

public class ChapterConfig{

    public int nCID;
    public int nNeedStar;
    public int nNeedDiamond;
    public int nCType;

    public string strName = string.Empty;
}
