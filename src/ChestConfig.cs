/*
 * Record for one chest drop entry: type, fragment level, chance.
 */
using UnityEngine;

public class ChestConfig {

    public int nID;
    public ChestType eChestType;
    public int nFragmentLevel;
    public float fProbability;

    public string strChestName = string.Empty;
}
