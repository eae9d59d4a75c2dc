/*
 * Moves a lever platform up and down at the speed its LeverObj reports for this platform's Type.
 * It stretches a Line sprite as it moves and carries every body registered as riding it. Bodies
 * that touch the platform directly, through trigger, collision or box events, go into one
 * dictionary and are also registered with LeverObj. Bodies that only touch such a rider are
 * reported through lever collider messages and go into a second dictionary. Update moves the
 * platform and both sets by the same step each frame, and limits travel to MaxMoveDistance from
 * the start position. When the speed is zero, it returns the platform to where Start found it,
 * snapping the last 5 units at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeverPlatformObject : MonoBehaviour
{
    /// <summary>
    /// Supplies the per-Type speed, the movement direction limits, MaxMoveDistance and the registry
    /// that GetLeverPlatformCollisionItem queries.
    /// </summary>
    public LeverObject LeverObj;
    public LeverPlatformType Type;
    /// <summary>
    /// Sprite moved and rescaled with the platform: each step of d shifts it by d/2 and lowers its
    /// y scale by d/10.
    /// </summary>
    public SpriteRenderer Line;
    /// <summary>
    /// Bodies resting on the platform, keyed by object name, or by "Hero" for the player. A
    /// repeated enter for the same key is ignored, and bodies sharing a name share one entry.
    /// </summary>
    Dictionary<string, Rigidbody2D> _dictRigidbody2D = new Dictionary<string, Rigidbody2D>();
    /// <summary>
    /// Bodies that do not touch the platform but touch a body registered on this platform's Type.
    /// Lever collider messages fill it, and these bodies move with the platform too.
    /// </summary>
    Dictionary<string, Rigidbody2D> _dictRigidbody2DNoTouchPlatform = new Dictionary<string, Rigidbody2D>();

    /// <summary>
    /// Rest pose captured in Start; Update measures travel from these values and returns to them.
    /// </summary>
    Vector3 v3StartPos = Vector3.zero;
    Vector3 v3LineStartPos = Vector3.zero;
    Vector3 v3LineStartScale = Vector3.zero;
    // Use this for initialization
    void Start()
    {
        v3StartPos = transform.localPosition;
        v3LineStartPos = Line.transform.localPosition;
        v3LineStartScale = Line.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // 校正
        if (LeverObj.GetSpeed(Type) == 0.0f &&
            v3StartPos != transform.localPosition)
        {
            // With zero speed and the platform displaced by less than 5 units, it snaps straight
            // back. Riders get the same offset: start y 0 and platform at y 3 moves each rider by
            // -3, so they stay on it.
            if (Mathf.Abs(v3StartPos.y - transform.localPosition.y) < 5.0f)
            {
                foreach (KeyValuePair<string, Rigidbody2D> item in _dictRigidbody2D)
                {
                    Vector3 v3 = item.Value.transform.localPosition;
                    item.Value.transform.localPosition = new Vector3(v3.x, v3.y + v3StartPos.y - transform.localPosition.y, v3.z);
                }

                foreach (KeyValuePair<string, Rigidbody2D> item in _dictRigidbody2DNoTouchPlatform)
                {
                    Vector3 v3 = item.Value.transform.localPosition;
                    item.Value.transform.localPosition = new Vector3(v3.x, v3.y + v3StartPos.y - transform.localPosition.y, v3.z);
                }

                // Restoring the captured Line values discards whatever the per-frame position and
                // scale adjustments added up to.
                transform.localPosition = v3StartPos;
                Line.transform.localPosition = v3LineStartPos;
                Line.transform.localScale = v3LineStartScale;
            }
            else if (v3StartPos.y != transform.localPosition.y)
            {
                Vector3 vector3 = transform.localPosition;
                // Farther than 5 units away, it drifts back at LeverObj.Speed, not the per-Type
                // speed. The step is negated when above start: Speed 3 at 0.02 s per frame moves
                // 0.06 units toward start.
                Vector2 distance = new Vector2(0, LeverObj.Speed) * Time.deltaTime;
                if (v3StartPos.y < transform.localPosition.y)
                {
                    distance = -distance;
                }

                // 上升或下降
                transform.localPosition = new Vector3(vector3.x + distance.x, vector3.y + distance.y, vector3.z);
                Vector3 vector = Line.transform.localPosition;
                Vector3 scale = Line.transform.localScale;
                // The line's centre moves half the step and its y scale drops by a tenth of it: a
                // 0.2 rise lifts it 0.1 and lowers the scale by 0.02.
                Line.transform.localPosition = new Vector3(vector.x, vector.y + distance.y / 2.0f, vector.z);
                Line.transform.localScale = new Vector3(scale.x, scale.y - distance.y / 10.0f, scale.z);

                // 站着平台上的
                foreach (KeyValuePair<string, Rigidbody2D> item in _dictRigidbody2D)
                {
                    Vector3 v3 = item.Value.transform.localPosition;
                    item.Value.transform.localPosition = new Vector3(v3.x, v3.y + distance.y, v3.z);
                }

                // 没有站着平台上的
                foreach (KeyValuePair<string, Rigidbody2D> item in _dictRigidbody2DNoTouchPlatform)
                {
                    Vector3 v3 = item.Value.transform.localPosition;
                    item.Value.transform.localPosition = new Vector3(v3.x, v3.y + distance.y, v3.z);
                }
            }
        }

        // Driven motion runs only while the per-Type speed is non-zero and the platform is still
        // inside MaxMoveDistance of its start in the direction of travel.
        if ((LeverObj.GetSpeed(Type) > 0.0f && 
                transform.localPosition.y - v3StartPos.y < LeverObj.MaxMoveDistance) ||
            (LeverObj.GetSpeed(Type) < 0.0f) && 
                transform.localPosition.y - v3StartPos.y > -LeverObj.MaxMoveDistance)
        {
            Vector3 temp = transform.localPosition;
            Vector2 distance = new Vector2(0, LeverObj.GetSpeed(Type)) * Time.deltaTime;
            // 限制向上或者向下运动不能超出最大范围
            if ((LeverObj.GetMoveDirection(Type) == 1 && distance.y > 0.0f) ||
                (LeverObj.GetMoveDirection(Type) == 2 && distance.y < 0.0f) ||
                LeverObj.GetMoveDirection(Type) == 3)
            {
                return;
            }

            transform.localPosition = new Vector3(temp.x + distance.x, temp.y + distance.y, temp.z);
            Vector3 vector = Line.transform.localPosition;
            Vector3 scale = Line.transform.localScale;
            Line.transform.localPosition = new Vector3(vector.x, vector.y + distance.y / 2.0f, vector.z);
            Line.transform.localScale = new Vector3(scale.x, scale.y - distance.y / 10.0f, scale.z);

            // 站着平台上的
            foreach (KeyValuePair<string, Rigidbody2D> item in _dictRigidbody2D)
            {
                Vector3 v3 = item.Value.transform.localPosition;
                // Riders use the same per-Type step as the platform, recomputed for each rider.
                Vector2 vec2 = new Vector2(0, LeverObj.GetSpeed(Type)) * Time.deltaTime;
                item.Value.transform.localPosition = new Vector3(v3.x + vec2.x, v3.y + vec2.y, v3.z);
            }

            // 没有站着平台上的
            foreach (KeyValuePair<string, Rigidbody2D> item in _dictRigidbody2DNoTouchPlatform)
            {
                Vector3 v3 = item.Value.transform.localPosition;

                Vector2 vec2 = new Vector2(0, LeverObj.GetSpeed(Type)) * Time.deltaTime;
                item.Value.transform.localPosition = new Vector3(v3.x + vec2.x, v3.y + vec2.y, v3.z);
            }
        }
    }

    /// <summary>
    /// The same handlers are removed in OnDisable, so a disabled platform stops reacting to lever
    /// and box messages.
    /// </summary>
    void OnEnable()
    {
        // 杠杆碰撞器进入碰撞的事件
        Messenger.AddListener<GameObject, GameObject>(OnLeverColliderEnter, SystemEventType.EN_LEVER_COLLIDER_ENTER);

        // 杠杆碰撞器退出碰撞的事件
        Messenger.AddListener<GameObject, GameObject>(OnLeverColliderExit, SystemEventType.EN_LEVER_COLLIDER_EXIT);

        // 箱子碰撞器进入碰撞的事件
        Messenger.AddListener<GameObject, GameObject>(OnBoxColliderEnter, SystemEventType.EN_BOX_COLLIDER_ENTER);

        // 箱子碰撞器退出碰撞的事件
        Messenger.AddListener<GameObject, GameObject>(OnBoxColliderExit, SystemEventType.EN_BOX_COLLIDER_EXIT);
    }

    void OnDisable()
    {
        // 杠杆碰撞器进入碰撞的事件
        Messenger.RemoveListener<GameObject, GameObject>(OnLeverColliderEnter, SystemEventType.EN_LEVER_COLLIDER_ENTER);

        // 杠杆碰撞器退出碰撞的事件
        Messenger.RemoveListener<GameObject, GameObject>(OnLeverColliderExit, SystemEventType.EN_LEVER_COLLIDER_EXIT);

        // 箱子碰撞器进入碰撞的事件
        Messenger.RemoveListener<GameObject, GameObject>(OnBoxColliderEnter, SystemEventType.EN_BOX_COLLIDER_ENTER);

        // 箱子碰撞器退出碰撞的事件
        Messenger.RemoveListener<GameObject, GameObject>(OnBoxColliderExit, SystemEventType.EN_BOX_COLLIDER_EXIT);
    }

    /// <summary>
    /// Handles box events aimed at this platform, matched by object name. The box's body is kept
    /// awake so it keeps being simulated while carried, then stored as a rider and registered with
    /// LeverObj under this Type.
    /// </summary>
    void OnBoxColliderEnter(GameObject goSource, GameObject goTarget)
    {
        if (goTarget.name == this.transform.name)
        {
            Rigidbody2D rigidbody2D = goSource.transform.GetComponent<Rigidbody2D>();

            if (rigidbody2D != null)
            {
                rigidbody2D.sleepMode = RigidbodySleepMode2D.NeverSleep;

                if (!_dictRigidbody2D.ContainsKey(rigidbody2D.name))
                {
                    _dictRigidbody2D.Add(rigidbody2D.name, rigidbody2D);
                }

                LeverObj.AddLeverPlatformCollisionItem(rigidbody2D.name, new LeverPlatformCollisionItem(Type, rigidbody2D, true));
            }
        }
    }

    /// <summary>
    /// Undoes OnBoxColliderEnter for a box leaving this platform: sleeping is allowed again, and
    /// the source's name is removed from the rider set and from LeverObj.
    /// </summary>
    void OnBoxColliderExit(GameObject goSource, GameObject goTarget)
    {
        if (goTarget.name == this.transform.name)
        {
            Rigidbody2D rigidbody2D = goSource.transform.GetComponent<Rigidbody2D>();
            if (rigidbody2D != null)
            {
                rigidbody2D.sleepMode = RigidbodySleepMode2D.StartAwake;
            }

            if (_dictRigidbody2D.ContainsKey(goSource.name))
            {
                _dictRigidbody2D.Remove(goSource.name);
            }

            LeverObj.RemoveLeverPlatformCollisionItem(goSource.name);
        }
    }

    /// <summary>
    /// The source is the body that sent the message and the target is the body it touched; both
    /// need a Rigidbody2D. The player is keyed "Hero" to match the key OnTriggerEnter2D registers.
    /// </summary>
    void OnLeverColliderEnter(GameObject goSource, GameObject goTarget)
    {
        Rigidbody2D sourceRigidbody2D = goSource.GetComponent<Rigidbody2D>();
        Rigidbody2D targetRigidbody2D = goTarget.GetComponent<Rigidbody2D>();
        if (sourceRigidbody2D != null && targetRigidbody2D != null)
        {
            string sourceKey = goSource.name;
            string targetKey = goTarget.name;
            if (sourceRigidbody2D.tag == "Hero")
            {
                sourceKey = "Hero";
            }
            else if (targetRigidbody2D.tag == "Hero")
            {
                targetKey = "Hero";
            }

            // The source rides along only if the touched body is registered on a platform of this
            // same Type, for example a box stacked on a box that stands on this platform.
            LeverPlatformCollisionItem leverPlatformCollisionItem = LeverObj.GetLeverPlatformCollisionItem(targetKey);

            if (leverPlatformCollisionItem != null &&
                leverPlatformCollisionItem.type == Type)
            {
                if (!_dictRigidbody2DNoTouchPlatform.ContainsKey(sourceKey))
                {
                    _dictRigidbody2DNoTouchPlatform.Add(sourceKey, sourceRigidbody2D);
                }
            }
        }
    }

    /// <summary>
    /// Drops the source from the indirect set when the touched body belongs to this Type or is no
    /// longer registered at all. If the touched body sits on another Type, the entry stays.
    /// </summary>
    void OnLeverColliderExit(GameObject goSource, GameObject goTarget)
    {
        Rigidbody2D sourceRigidbody2D = goSource.GetComponent<Rigidbody2D>();
        Rigidbody2D targetRigidbody2D = goTarget.GetComponent<Rigidbody2D>();
        if (sourceRigidbody2D != null && targetRigidbody2D != null)
        {
            string sourceKey = goSource.name;
            string targetKey = goTarget.name;
            if (sourceRigidbody2D.tag == "Hero")
            {
                sourceKey = "Hero";
            }
            else if (targetRigidbody2D.tag == "Hero")
            {
                targetKey = "Hero";
            }

            LeverPlatformCollisionItem leverPlatformCollisionItem = LeverObj.GetLeverPlatformCollisionItem(targetKey);

            if (leverPlatformCollisionItem != null &&
                leverPlatformCollisionItem.type == Type)
            {
                if (_dictRigidbody2DNoTouchPlatform.ContainsKey(sourceKey))
                {
                    _dictRigidbody2DNoTouchPlatform.Remove(sourceKey);
                }
            }
            else if (leverPlatformCollisionItem == null &&
                _dictRigidbody2DNoTouchPlatform.ContainsKey(sourceKey))
            {
                _dictRigidbody2DNoTouchPlatform.Remove(sourceKey);
            }
        }
    }

    /// <summary>
    /// The player enters through this trigger and is keyed "Hero" whatever its object name is.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Hero"))
        {
            Rigidbody2D rigidbody2D = collider.transform.GetComponent<Rigidbody2D>();
            if (!_dictRigidbody2D.ContainsKey("Hero"))
            {
                _dictRigidbody2D.Add("Hero", rigidbody2D);
            }

            LeverObj.AddLeverPlatformCollisionItem("Hero", new LeverPlatformCollisionItem(Type, rigidbody2D, true));
        }
        else if (collider.gameObject.layer == LayerMask.NameToLayer("NatureCan") || collider.transform.CompareTag("Box"))
        {
            // Bodies on the NatureCan layer or tagged Box register the same way box events do,
            // keyed by body name.
            Rigidbody2D rigidbody2D = collider.transform.GetComponent<Rigidbody2D>();
            if (rigidbody2D != null)
            {
                rigidbody2D.sleepMode = RigidbodySleepMode2D.NeverSleep;

                if (!_dictRigidbody2D.ContainsKey(rigidbody2D.name))
                {
                    _dictRigidbody2D.Add(rigidbody2D.name, rigidbody2D);
                }

                LeverObj.AddLeverPlatformCollisionItem(rigidbody2D.name, new LeverPlatformCollisionItem(Type, rigidbody2D, true));
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.CompareTag("Hero"))
        {
            // 速度为0
            ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;

            // Both the rider entry and the LeverObj registration use the fixed "Hero" key,
            // matching OnTriggerEnter2D.
            if (_dictRigidbody2D.ContainsKey("Hero"))
            {
                _dictRigidbody2D.Remove("Hero");
            }

            LeverObj.RemoveLeverPlatformCollisionItem("Hero");
        }
        else if (collider.gameObject.layer == LayerMask.NameToLayer("NatureCan") || collider.transform.CompareTag("Box"))
        {
            // Other bodies may sleep again once they leave, and they are removed by the collider's
            // object name.
            Rigidbody2D rigidbody2D = collider.transform.GetComponent<Rigidbody2D>();
            if (rigidbody2D != null)
            {
                rigidbody2D.sleepMode = RigidbodySleepMode2D.StartAwake;
            }

            if (_dictRigidbody2D.ContainsKey(collider.name))
            {
                _dictRigidbody2D.Remove(collider.name);
            }

            LeverObj.RemoveLeverPlatformCollisionItem(collider.name);
        }

    }

    /// <summary>
    /// Non-trigger contact also registers NatureCan bodies. The ContainsKey check keeps a single
    /// entry for a body seen by both the trigger and the collision handlers.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("NatureCan"))
        {
            Rigidbody2D rigidbody2D = collision.transform.GetComponent<Rigidbody2D>();
            if (rigidbody2D != null)
            {
                rigidbody2D.sleepMode = RigidbodySleepMode2D.NeverSleep;

                if (!_dictRigidbody2D.ContainsKey(rigidbody2D.name))
                {
                    _dictRigidbody2D.Add(rigidbody2D.name, rigidbody2D);
                }

                LeverObj.AddLeverPlatformCollisionItem(rigidbody2D.name, new LeverPlatformCollisionItem(Type, rigidbody2D, true));
            }
        }
    }

    /// <summary>
    /// Mirror of OnCollisionEnter2D, removing the body by its transform's name.
    /// </summary>
    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("NatureCan"))
        {
            Rigidbody2D rigidbody2D = collision.transform.GetComponent<Rigidbody2D>();
            if (rigidbody2D != null)
            {
                rigidbody2D.sleepMode = RigidbodySleepMode2D.StartAwake;
            }

            if (_dictRigidbody2D.ContainsKey(collision.transform.name))
            {
                _dictRigidbody2D.Remove(collision.transform.name);
            }

            LeverObj.RemoveLeverPlatformCollisionItem(collision.transform.name);
        }
    }
}
