/*
 * Record describing one chest type: name, diamond price, detail text.
 */
using UnityEngine;

public class ChestDetailConfig {

    public int nID;
    public ChestType eType;
    public int nDiamond;
    public string strDetail;

    public string strChestName = string.Empty;
}
