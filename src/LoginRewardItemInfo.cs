/*
 * Plain data for one login reward day: diamonds, props and claim state.
 */
using System.Collections.Generic;

public class LoginRewardItemInfo
{
    public int nDay;
    public int nDiamond;
    public List<PropInfo> propList;
    public LoginRewardGetType eGetType;

    public LoginRewardItemInfo()
    {
    }

}
