/*
 * Holds one diamond purchase offer as plain public fields, with an empty image name by default.
 */
using System;             //Math, DateTime ...
using System.Linq;        //排序 OrderBy, Last, Take...
using System.Text;        //Stringbuilder
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class BuyDiamondConfig
{
    public int nID;
    public int nNum;
    public int nGive;
    public float fCost;
    public float fGivePercent;
    public string strImage = string.Empty;
}
