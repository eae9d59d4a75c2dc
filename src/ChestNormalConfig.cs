/*
 * Record for one normal chest row: score, fragment level, chances.
 */
using UnityEngine;

public class ChestNormalConfig {

    public int nID;
    public int nScore;
    public int nFragmentLevel;
    public float fFragmentProbability;
    public float fKeyProbability;
}
