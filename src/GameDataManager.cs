/*
 * Holds the battle state of one run (score, diamonds, lives, stars, chapter and level indices,
 * collected keys and the chest result) behind add, set and get methods that clamp values and
 * broadcast Messenger events for listeners such as the UI. It also drives actions on the
 * controlled Hero: switching to the next entry of the SystemBattleDataManager hero list, starting
 * an attack after a chain of behaviour checks, and reviving at the latest spawn point. A switch
 * calls RayCheckCreatePoint, which decides whether the next hero fits at the current position and
 * may store a sideways nudge in ChangePosition; the switch applies that nudge and then resets it.
 * Hero must be assigned before ChangeMyHero, StartAttack or Revive run, since each reads it
 * without a null check.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GALNELOR;


public class GameDataManager : ISingleton<GameDataManager>
{
    public readonly int UpdateFramesNumber = 10;
    /// <summary>
    /// Unbounded total; only AddScore changes it, and each change broadcasts a score refresh.
    /// </summary>
    private int score_ = 0;
    //英雄钻石总数
    private int _heroDiamond = 0;
    //生命数
    private int blood_ = 3;  //默认为3
    //星星数
    private int star_ = 0;

    //英雄切换后位置
    private Vector3 ChangePosition = Vector3.zero;

    //章节ID
    private int _nAlbumID = 0;
    //关卡序号（当前是当期章节的第几个关卡）
    private int _nAlbumIndex = 0;

    //是否抓取到宝箱
    private bool _bGetChest = false;
    //宝箱类型
    private ChestType _eChestType = ChestType.kBoss1;


    //钥匙列表
    private List<int> _nKeyIDList = new List<int>();



    //英雄对象
    public HeroObject Hero { get; set; }

    public CameraController CameraControl { get; set; }

    //英雄位置
    public Vector3 HeroPosition { get; set; }
    //现在操作的英雄下标
    public int MyHeroIndex { get; set; }
    //游戏设置暂停
    public bool IsPauseGame { get; set; }

    public bool IsDontCanJump { get; set; }

    public bool IsPlayDeathAnim { get; set; }

    //英雄分数
    private int Score
    {
        get { return score_; }
        set { score_ = value; }
    }

    /// <summary>
    /// Floor at zero with no upper bound; the value is stored first and then raised to 0, so
    /// AddHeroDiamond(-5) with 3 in hand leaves 0.
    /// </summary>
    private int HeroDiamond
    {
        get { return _heroDiamond; }
        set
        {
            _heroDiamond = value;

            if (_heroDiamond < 0)
            {
                _heroDiamond = 0;
            }
        }
    }

    /// <summary>
    /// Clamped to 0..7; starting from the default 3, AddBlood(6) gives 9 and stores 7.
    /// </summary>
    private int Blood
    {
        get { return blood_; }
        set
        {
            if (value > 7)
            {
                blood_ = 7;
            }
            else if (value < 0)
            {
                blood_ = 0;
            }
            else
            {
                blood_ = value;
            }
        }
    }

    /// <summary>
    /// Clamped to 0..3, so AddStar calls past three stars still broadcast but leave the count at 3.
    /// </summary>
    public int Star
    {
        get { return star_; }
        set
        {
            if (value < 0)
            {
                star_ = 0;
            }
            else if (value > 3)
            {
                star_ = 3;
            }
            else
            {
                star_ = value;
            }
        }
    }


    public void AddHeroDiamond(int number)
    {
        HeroDiamond += number;
    }
    public int GetHeroDiamond()
    {
        return HeroDiamond;
    }


    //增加分数
    public void AddScore(int number)
    {
        Score += number;

        //分数更新通知
        Messenger.Broadcast(UIEventType.EN_UI_REFRESHSCORE);
    }

    //分数
    public int GetScore()
    {
        return Score;
    }



    //加生命
    public void AddBlood(int number)
    {
        // Raises lives without broadcasting anything, unlike SubBlood.
        Blood += number;
    }

    //减生命
    public void SubBlood(int number)
    {
        // The clamped value decides the event: with 1 life, SubBlood(3) stores 0 and sends
        // EN_HERO_DEAD; with 3 lives, SubBlood(1) leaves 2 and sends EN_UI_SUBBLOOD.
        Blood -= number;
        Logger.Info("当前生命==" + Blood);

        if (Blood > 0)
        {           
            //减血通知
            Messenger.Broadcast(UIEventType.EN_UI_SUBBLOOD);
        }
        else
        {
            Messenger.Broadcast(SystemEventType.EN_HERO_DEAD);
        }
    }

    //总生命数
    public int GetBlood()
    {
        return Blood;
    }

    //加星星
    public void AddStar(int number)
    {
        Star += number;

        //加星通知
        Messenger.Broadcast(UIEventType.EM_UI_ADDSTAR);
    }

    public int GetStar()
    {
        return Star;
    }

    public void ChangeMyHero()
    {
        // Switching needs a hero tagged "Hero" that can be hit and an unpaused game; in any other
        // case the method returns without feedback.
        if (Hero.Obj.CompareTag("Hero") && Hero.Player.BehaviorState.IsCanHit && !IsPauseGame)
        {
            // Airborne, dashing, pushing or attacking heroes can't switch, but only the last three
            // show the "could not switch" tip; a hero that is merely in the air is refused
            // silently.
            if (!Hero.Controller.State.IsGrounded || Hero.Player.BehaviorState.Dashing ||
                Hero.Player.BehaviorState.IsPush || Hero.Player.BehaviorState.Attacking)
            {
                if (Hero.Player.BehaviorState.Dashing || Hero.Player.BehaviorState.IsPush || Hero.Player.BehaviorState.Attacking)
                {
                    //提示 不能切换英雄
                    string tips = ISingleton<LocalizationMgr>.Instance().GetString("UIBabbtlePanel_CouldNotSwitchTips");
                    Messenger.Broadcast<string, float>(UIEventType.EN_UI_BOSS_TIPS, tips, 2f);
                }
                return;
            }
            // The surface under the hero can forbid switching through its NatureObject entry; a
            // surface not registered in GameObjectManager yields null and does not block.
            NatureObject nObject = ISingleton<GameObjectManager>.Instance().GetNatureObject(Hero.Controller.StandingOn);
            if (nObject != null && !nObject.IsCanChangePlayer)
            {
                return;
            }

            // Kept so a failed fit check can restore the index and hero, and so the old hero can
            // be hidden on success.
            int lastHero = MyHeroIndex;


            HeroPosition = Hero.Obj.transform.position;
            Vector3 roloScale = Hero.Obj.transform.localScale;
            
            ISingleton<SystemBattleDataManager>.Instance().InitHeroListObj();
            Hero.Player.ResetSpeedHero();
            // Cycles through the list: with three heroes, index 2 becomes 3, which wraps to 0.
            MyHeroIndex++;

            if (MyHeroIndex >= ISingleton<SystemBattleDataManager>.Instance().HeroList.Count)
            {
                MyHeroIndex = 0;
            }

            // Any altered time scale is set back to normal speed before the new hero takes over.
            if (Time.timeScale != 1)
            {
                Time.timeScale = 1;
            }

            Hero = ISingleton<SystemBattleDataManager>.Instance().HeroList[MyHeroIndex];
            // The candidate is moved to the old hero's spot before the fit check, so
            // RayCheckCreatePoint measures with the candidate's own BoxCollider2D.
            Hero.Obj.transform.position = HeroPosition;

            // False means the candidate fits (or has no BoxCollider2D): the old hero is hidden and
            // put in Idle, the new one is shown, shifted by any ChangePosition nudge, and its
            // behaviour and permissions are reinitialised before ChangePosition is cleared for the
            // next switch.
            if (!RayCheckCreatePoint(Hero.Obj.transform, HeroPosition))
            {
                ISingleton<SystemBattleDataManager>.Instance().HeroList[lastHero].Obj.SetActive(false);
                ISingleton<SystemBattleDataManager>.Instance().HeroList[lastHero].UpdateFSM(FSMStateSet.Idle, new FSMIdleContext());
                Hero.Obj.SetActive(true);
                Hero.Obj.transform.position = HeroPosition + ChangePosition;

                Hero.Player.OnChangeHero();
                Hero.Player.BehaviorState.Initialize();
                Hero.Player.Permissions.ResetInitBehavior();
                ChangePosition = Vector3.zero;

                Messenger.Broadcast(UIEventType.EN_UI_CHANGE_HERO);

                ISingleton<SoundManager>.Instance().PlayAudio("effect_change_hero", false, true);
            }
            else
            {
                //提示 不能切换英雄
                string tips = ISingleton<LocalizationMgr>.Instance().GetString("UIBabbtlePanel_CouldNotSwitchTips");

                Messenger.Broadcast<string, float>(UIEventType.EN_UI_BOSS_TIPS, tips, 2f);

                //切换失败处理
                MyHeroIndex = lastHero;
                // Undo the cycle so the previous hero stays controlled; ChangePosition is left
                // alone because a blocked check never writes it.
                Hero = ISingleton<SystemBattleDataManager>.Instance().HeroList[lastHero];
            }
        }

    }

    public void StartAttack()
    {
        // Normally an attack needs AttackEnabled, but heroes whose model id is 1001, 1004 or 1010
        // skip that permission check; the remaining guards apply to every hero.
        if (Hero.Player.Permissions.AttackEnabled == false &&
            Hero.Model.Id != 1001 && Hero.Model.Id != 1004 && Hero.Model.Id != 1010)
            return;
        if (Hero.Player.BehaviorState.IsDead || !Hero.Obj.activeSelf || IsPauseGame)
            return;
        if (Hero.Player.BehaviorState.IsHit || Hero.Player.BehaviorState.IsPush)
            return;
        if (!Hero.Player.BehaviorState.CanMoveFreely)            
            return;
        if (Hero.Player.BehaviorState.Dashing || Hero.Player.BehaviorState.IsIgnoreGravity)
            return;
        // For model 1010, a new attack during a running one is allowed only while
        // SkillingDashingCanJumpOrMove is true.
        if (Hero.Player.BehaviorState.Attacking && Hero.Model.Id == 1010 && Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove == false)
            return;
        
        // Marks the attack as running and clears AttackEnabled, so for most heroes the next call
        // is refused by the first guard until the permission is enabled again; the attack is
        // announced through EN_HERO_ATTACK.
        if (Hero.Player.BehaviorState.CanAttack)
        {
            Hero.Player.BehaviorState.Attacking = true;
            Hero.Player.BehaviorState.AttackFinished = false;
            Hero.Player.Permissions.AttackEnabled = false;

            Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK);
        }
    }

    public void Revive()
    {
        // The spawn point is chosen from the hero's local position; afterwards state and
        // permissions are reset, collisions are switched back on and IsPlayDeathAnim is cleared.
        SpawnPoint sp = LevelManager.Instance.GetLatestSpawn(Hero.Obj.transform.localPosition);
        sp.SpawnPlayer(Hero.Player);

        Hero.Player.BehaviorState.Initialize();
        Hero.Player.Permissions.ResetInitBehavior();
        Hero.Controller.CollisionsOn();
        IsPlayDeathAnim = false;
    }

    /// <summary>
    /// 保存章节ID与序号
    /// </summary>
    public void SetAlbum(int nAlbumID, int nAlbumIndex)
    {
        _nAlbumID = nAlbumID;
        _nAlbumIndex = nAlbumIndex;
    }

    public void GetAlbum(out int nAlbumID, out int nAlbumIndex)
    {
        nAlbumID    = _nAlbumID;
        nAlbumIndex = _nAlbumIndex;
    }

    /// <summary>
    /// Duplicate ids are ignored, so each key id appears at most once.
    /// </summary>
    public void SetKey(int nKeyID)
    {
        if (!_nKeyIDList.Contains(nKeyID))
        {
            _nKeyIDList.Add(nKeyID);
        }
    }

    /// <summary>
    /// Returns the live list, so callers that change it change the stored keys too.
    /// </summary>
    public List<int> GetKey()
    {
        return _nKeyIDList;
    }

    public void SetChestState(ChestType type, bool bGet)
    {
        _eChestType = type;
        _bGetChest  = bGet;
    }

    public void GetChestState(out ChestType type, out bool bGet)
    {
        type = _eChestType;
        bGet = _bGetChest;
    }


    /// <summary>
    /// Probes whether the hero's box fits at pos: two upward rays from the box's left and right
    /// edges start 5 units above pos and reach tfSize.y - 5 further, up to pos.y + tfSize.y.
    /// Returns true only if both rays hit, which ChangeMyHero treats as no room; a missing
    /// BoxCollider2D returns false, so the switch goes ahead.
    /// </summary>
    private bool RayCheckCreatePoint(Transform tf, Vector2 pos)
    {
        BoxCollider2D boxCollider = tf.GetComponent<BoxCollider2D>();
        if (boxCollider == null)
        {
            return false;
        }

        Vector2 tfSize = boxCollider.size;

        Vector2 startRai = new Vector2(pos.x - tfSize.x / 2, pos.y + 5f);
        Vector2 endRai = new Vector2(pos.x + tfSize.x / 2, pos.y + 5f);
        int raynum = 2;
        RaycastHit2D[] rayDown = new RaycastHit2D[raynum];
        float raydwLength = tfSize.y - 5f;

        int findCount = 0;
        int findIndex = -1;
        float hitY = 0;
        for (var i = 0; i < raynum; i++)
        {
            // t is 0 for the first ray and 1 for the second, so with raynum 2 the rays sit exactly
            // on the left and right edges.
            Vector2 ray = Vector2.Lerp(startRai, endRai, (float)i / (float)(raynum - 1));

            rayDown[i] = UtilityFunction.PhysicsRayCast(ray, Vector2.up, raydwLength,
                                1835520, true, Color.magenta);

            if (rayDown[i].collider != null)
            {
                // hitY and findIndex keep the last hit, so with exactly one hit they describe that
                // ray.
                hitY = rayDown[i].point.y;
                findCount++;
                findIndex = i;
            }
        }

        rayDown = new RaycastHit2D[raynum];
        // With one edge blocked, a horizontal ray at the hit height looks toward that side to find
        // the obstacle and computes a nudge away from it; with no hits nothing is stored.
        if (findCount < 2)
        {
            if (findIndex == 0)
            {
                rayDown[0] = UtilityFunction.PhysicsRayCast(new Vector2(pos.x, hitY), Vector2.left, tfSize.x,
                                1835520, true, Color.black);
                if (rayDown[0].collider != null)
                {
                    // Left edge blocked: pos.x 10, width 1, wall at x 9.8 gives |0.5 - 0.2| = 0.3,
                    // a shift of 0.3 to the right.
                    ChangePosition = new Vector3(Mathf.Abs(tfSize.x / 2 - (pos.x - rayDown[0].point.x)), 0, 0);
                }
            }
            else if (findIndex == 1)
            {
                rayDown[1] = UtilityFunction.PhysicsRayCast(new Vector2(pos.x, hitY), Vector2.right, tfSize.x,
                                1835520, true, Color.black);
                if (rayDown[1].collider != null)
                {
                    // Right edge blocked: pos.x 10, width 1, wall at x 10.2 gives -|0.5 + (-0.2)|
                    // = -0.3, a shift of 0.3 to the left.
                    ChangePosition = new Vector3(-Mathf.Abs(tfSize.x / 2 + (pos.x - rayDown[1].point.x)), 0, 0);
                }
            }
        }

        return findCount >= 2;
    }
}
