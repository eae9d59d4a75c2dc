/*
 * One achievement: id, diamond reward, title and description.
 */
public class AchievementConfig
{
    public int nID;
    public int nDiamond;
    public string strTitle = string.Empty;
    public string strContent = string.Empty;
}
