/*
 * Plain record: ID, hero ID, need-buy flag and detail text.
 */
using UnityEngine;
using LitJson;


public class HeroAbilityConfig
{
    public int nID;
    public int nHeroID;
    public bool bNeedBuy;
    public string strAbilityDetail = string.Empty;

}
