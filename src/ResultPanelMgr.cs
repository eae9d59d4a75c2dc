/*
 * Holds the outcome of the last battle (win flag, score, stars and chest type) for ResultPanel to
 * read, and opens the result window. A win also checks two series of achievements: one for every
 * fifth level up to level 30, and one for every fifth feeder level completed, up to 30.
 */
using UnityEngine;

public class ResultPanelMgr : ISingleton<ResultPanelMgr> {
    bool            _bWin;
    int             _nScore;
    int             _nStar;
    ChestType       _eChestType = ChestType.kNormal;

    public bool Win {
        get { return _bWin; }
    }

    public int Score {
        get { return _nScore; }
    }

    public int Star {
        get { return _nStar; }
    }

    public ChestType ChestType {
        get { return _eChestType; }
    }

    /// <summary>
    /// The values are stored before the window is shown. ResultPanel reads Win, Score, Star and
    /// ChestType from here.
    /// </summary>
    public void ShowWinPanel(int nScore,int nStar, ChestType eChestType) {
        _bWin       = true;
        _nScore     = nScore;
        _nStar      = nStar;
        _eChestType = eChestType;
        ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_RESULT_PANEL, true, bPlayOpenTween: true, bPlayCloseTween: true);

        //达成成就
        if (ISingleton<UserInfoMgr>.Instance().CurrLevelID % 5 == 0 && ISingleton<UserInfoMgr>.Instance().CurrLevelID <= 30) {
            // Level 5, 10 and so on up to 30 map to achievement level / 5; for example, level 15
            // gives achievement 3.
            ISingleton<UserInfoMgr>.Instance().SetAchievementState(ISingleton<UserInfoMgr>.Instance().CurrLevelID / 5, AchievementGetType.kCanGet);
        }
        if (ISingleton<UserInfoMgr>.Instance().bCurFeederLevel) {
            ISingleton<UserInfoMgr>.Instance().nFeederLevelCount++;
            // The feeder count maps to achievements 7 to 12 at 6 + count / 5; for example, a count
            // of 10 gives achievement 8.
            if (ISingleton<UserInfoMgr>.Instance().nFeederLevelCount >= 5 && ISingleton<UserInfoMgr>.Instance().nFeederLevelCount <= 30 && ISingleton<UserInfoMgr>.Instance().nFeederLevelCount % 5 == 0) {
                ISingleton<UserInfoMgr>.Instance().SetAchievementState(6 + ISingleton<UserInfoMgr>.Instance().nFeederLevelCount / 5, AchievementGetType.kCanGet);
            }
        }
    }

    public void ShowLosePanel() {
        // Only the win flag is cleared; the score, stars and chest type keep the values from the
        // last win.
        _bWin = false;
        ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_RESULT_PANEL, true, bPlayOpenTween: true, bPlayCloseTween: true);
    }
}
