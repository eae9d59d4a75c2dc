/*
 * Plain data record for one level-select entry: two ids, the strNum text, a LevelType, integer X
 * and Y position and a star count.
 */
using LitJson;



    //战斗场景配置信息
    public class SelectLevelConfig
    {
        public int nID;
        public int nCID;
        public string strNum = string.Empty;
        public LevelType eType;
    	public int nPosX;
    	public int nPosY;
        public int nStarNum;
    }
