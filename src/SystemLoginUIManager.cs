/*
 * Draws a debug menu with Unity's immediate-mode GUI: a title label and five buttons. The buttons
 * start level 1 and close this window, open the main scene or hero selection windows, or show the
 * win or lose result panels.
 */
using UnityEngine;

public class SystemLoginUIManager : BaseWindow
{

    public SystemLoginUIManager()
    { }

	void Start ()
    {
	}
	
    void OnGUI()
    {
        //设置lable 文字尺寸大小
        GUIStyle style = new GUIStyle();
        // A new style is built on every OnGUI call, which Unity can make several times per frame.
        style.fontSize = 32;
        style.normal.textColor = Color.white;

        GUI.Label(new Rect(Screen.width / 2 - 60, Screen.height * 1 / 5-100, 100, 50), "童话仙境",style);

        // Buttons are 200 pixels wide and centred horizontally, on rows at one to four fifths of
        // the screen height. The last row splits into two buttons side by side.
        if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height * 1 / 5, 200, 40), "开始游戏"))
        {
            Logger.Info("进入游戏");
            ISingleton<GameControl>.Instance().LoadLevel(1,1);  
            ISingleton<UIWindowManager>.Instance().CloseWindow(windowID_, true, true);
        }
        if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height * 2 / 5, 200, 40), "主界面"))
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_MAINSCENE_PANEL, true, false, true, true);
        
        }
        if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height * 3 / 5, 200, 40), "选英雄界面"))
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_SELECTHERO_PANEL, true, false, true, true);
        }
        if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height * 4 / 5, 200, 40), "胜利界面"))
        {
            ISingleton<ResultPanelMgr>.Instance().ShowWinPanel(888889, 0, ChestType.kNormal);
            
        }
        if (GUI.Button(new Rect(Screen.width / 2, Screen.height * 4 / 5, 200, 40), "失败界面"))
        {
            ISingleton<ResultPanelMgr>.Instance().ShowLosePanel();
            
        }
        
    
    }
}
