/*
 * One reward to hand to the player: what it is, how many, and for fragments the hero id or for
 * album pictures "chapter,album" in strParam.
 */
public class GetInfo
{
    public GetPropType eType;
    public int nNum;
    public string strParam = string.Empty;
}
