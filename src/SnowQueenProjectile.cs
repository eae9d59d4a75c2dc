/*
 * Kills enemies it touches for TriggerTime seconds after each enable, and checks how far its owner
 * climbs while riding it to unlock an achievement. Initialize stores the owner, parents the
 * projectile under the goods root, then activates it, which runs OnEnable to reset the kill window
 * and the ride flag. Update takes a start height while the hero is grounded and measures the climb
 * once the owner has touched the projectile. MyDestroy deactivates it and broadcasts its collider.
 */
using UnityEngine;
using System.Collections;

public class SnowQueenProjectile : MonoBehaviour
{
    //珍妮大冲刺
    private bool bCanAchievement = false;
    /// <summary>
    /// Owner's local y on the last grounded frame before the owner touched the projectile; it stops
    /// updating once bCanAchievement is set.
    /// </summary>
    private float posYStart;

    public GameObject Owner { get; private set; }
    private Collider2D _collider;
    private void Awake()
    {
        _collider = GetComponent<Collider2D>();
    }

    public float TriggerTime = 1.0f;
    private bool IsCanTrigger = true;
    public void Initialize(GameObject owner)
    {
        Owner = owner;
        this.transform.parent = ISingleton<GameControl>.Instance().GoodsRoot;
        gameObject.SetActive(true);
    }
    public void resetStartPosition(Vector3 position, Quaternion rotation)
    {
        // Z is always forced to -10, whatever the given position.
        transform.position = new Vector3(position.x, position.y, -10);
        transform.rotation = rotation;
    }

    private void OnEnable()
    {
        IsCanTrigger = true;
        bCanAchievement = false;
        // Each SetActive(true) reaches OnEnable, so a reused projectile gets a fresh kill window.
        StartCoroutine(CloseTrigger());
    }


    void Update()
    {

        //珍妮大冲刺
        if (!bCanAchievement && ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded && Owner != null)
        {
            posYStart = Owner.transform.localPosition.y;
        }

        if (bCanAchievement && !ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded && Owner != null)
        {
            Debug.Log("珍妮初始位置" + posYStart);
            // Example: start 100, owner at 620, distance 520 ≥ 500. Only upward movement
            // counts; the state is set on every frame the check passes.
            float dis = Owner.transform.localPosition.y - posYStart;
            if (dis >= 500 && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2001 && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2002 && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2003)
            {
                ISingleton<UserInfoMgr>.Instance().SetAchievementState(43, AchievementGetType.kCanGet);
            }
        }

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Touching the owner only arms the climb check and never kills; once the window closes,
        // other colliders are ignored.
        if (collider.gameObject == Owner || !IsCanTrigger)
        {
            if (collider.gameObject == Owner)
            {
                bCanAchievement = true;
            }
            return;
        }

        if (collider.gameObject.CompareTag("Enemy"))
        {
            if (collider.gameObject)
            {
                Messenger.Broadcast<EnemyObject, GameObject, GALNELOR.OperationStateCode>(SystemEventType.EN_KILL_ENEMY, ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject), ISingleton<GameDataManager>.Instance().Hero.Obj, GALNELOR.OperationStateCode.ScAttackHit);
            }
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
    }

    void OnTriggerExit2D(Collider2D collider)
    {
    }


    IEnumerator CloseTrigger()
    {
        yield return new WaitForSeconds(TriggerTime);
        // Only kills stop here; owner contact still sets bCanAchievement.
        IsCanTrigger = false;
    }

    public void MyDestroy()
    {
        bCanAchievement = false;
        // Cancels a pending CloseTrigger, so the next enable starts its own timer.
        StopAllCoroutines();
        this.gameObject.SetActive(false);
        Messenger.Broadcast<Collider2D>(SystemEventType.EN_ON_PROJECTILE_DESTROY, _collider);
    }
}
