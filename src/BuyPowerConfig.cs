/*
 * Record for one stamina store offer, filled from one table row.
 */
using UnityEngine;

public class BuyPowerConfig {

    public int nID;
    public int nNum;
    public int nGive;
    public int nCost;

    public string strImage = string.Empty;
}
