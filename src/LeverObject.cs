/*
 * Tracks which rigidbodies weigh on each side of a lever and turns the mass difference into a
 * platform speed. A lever collider message adds a body under its GameObject name, with the hero
 * always keyed as "Hero". The body is added when it touches a body already registered, and it
 * takes that body's side. On exit it is removed, unless it was marked as touching the bottom
 * platform. Every add or remove recomputes both side masses, which GetSpeed reads, and
 * SetMoveDirection keeps the two sides' direction codes mirrored.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 杠杆
/// </summary>
public class LeverObject : MonoBehaviour
{ 
    private float _fLeftMass;                 // 左边质量和
    private float _fRightMass;                // 右边质量和
  
    private int _nLeftDirection;
    private int _nRightDirection;

    public float Speed = 1;               
    public float MaxMoveDistance = 100;

    /// <summary>
    /// Keys are GameObject names, so two objects with the same name share one entry and the second
    /// add is ignored.
    /// </summary>
    private Dictionary<string, LeverPlatformCollisionItem> _dictLeverPlatformCollisionItem = new Dictionary<string, LeverPlatformCollisionItem>();
     

	void OnEnable()
	{
        Messenger.AddListener<GameObject, GameObject>(OnLeverColliderEnter, SystemEventType.EN_LEVER_COLLIDER_ENTER);
        Messenger.AddListener<GameObject, GameObject>(OnLeverColliderExit, SystemEventType.EN_LEVER_COLLIDER_EXIT);
	}
	
	void OnDisable()
	{
        Messenger.RemoveListener<GameObject, GameObject>(OnLeverColliderEnter, SystemEventType.EN_LEVER_COLLIDER_ENTER);
        Messenger.RemoveListener<GameObject, GameObject>(OnLeverColliderExit, SystemEventType.EN_LEVER_COLLIDER_EXIT);
	}

    void OnLeverColliderEnter(GameObject goSource, GameObject goTarget)
    {
        Rigidbody2D rbSource = goSource.GetComponent<Rigidbody2D>();
        Rigidbody2D rbTarget = goTarget.GetComponent<Rigidbody2D>();
        if (rbSource != null && rbTarget != null)
        {
            // 设置特殊的名字避免有相同的名字导致后面的检测把前面的判断进去
            string strSource = goSource.name;
            string strTarget = goTarget.name;
            if (rbSource.tag == "Hero") strSource = "Hero";
            else if (rbTarget.tag == "Hero") strTarget = "Hero";

            // Stacking: a body touching a registered body joins on that body's side; a body
            // touching nothing registered is not added here.
            if (_dictLeverPlatformCollisionItem.ContainsKey(strTarget))
            {
                AddLeverPlatformCollisionItem(strSource, new LeverPlatformCollisionItem(GetLeverPlatformCollisionItem(strTarget).type, rbSource, false));
            }
        }
    }

    void OnLeverColliderExit(GameObject goSource, GameObject goTarget)
    {
        Rigidbody2D rbSource = goSource.GetComponent<Rigidbody2D>();
        Rigidbody2D rbTarget = goTarget.GetComponent<Rigidbody2D>();
        if (rbSource != null && rbTarget != null)
        {
            // 设置特殊的名字避免有相同的名字导致后面的检测把前面的判断进去
            string strSource = goSource.name;
            string strTarget = goTarget.name;

            if (rbSource.tag == "Hero") strSource = "Hero";
            else if (rbTarget.tag == "Hero") strTarget = "Hero";

            // Entries created with isTouchLeverPlatform set to true stay until
            // RemoveLeverPlatformCollisionItem removes them.
            if (_dictLeverPlatformCollisionItem.ContainsKey(strSource) && !GetLeverPlatformCollisionItem(strSource).isTouchLeverPlatform)
            {
                RemoveLeverPlatformCollisionItem(strSource);
            }
        }
    }

    public void CalculateMass() {
        _fLeftMass = 0;
        _fRightMass = 0;
        foreach (var item in _dictLeverPlatformCollisionItem)
        {
            // Any type other than kLeft counts toward the right side.
            if (item.Value.type == LeverPlatformType.kLeft)
            {
                _fLeftMass += item.Value.rigidbody2D.mass;
            }
            else
            {
                _fRightMass += item.Value.rigidbody2D.mass;
            }
        }
    }

    public void AddLeverPlatformCollisionItem(string strKey, LeverPlatformCollisionItem item)
    {
        // A null item or an existing key leaves the dictionary and masses unchanged.
        if (item != null && !_dictLeverPlatformCollisionItem.ContainsKey(strKey))
        {
            _dictLeverPlatformCollisionItem.Add(strKey, item);
            CalculateMass();
        }
    }

    public void RemoveLeverPlatformCollisionItem(string strKey)
    {
        if (_dictLeverPlatformCollisionItem.ContainsKey(strKey))
        {
            _dictLeverPlatformCollisionItem.Remove(strKey);
            CalculateMass();
        }
    }

    public LeverPlatformCollisionItem GetLeverPlatformCollisionItem(string strKey)
    {
        if (_dictLeverPlatformCollisionItem.ContainsKey(strKey))
        {
            return _dictLeverPlatformCollisionItem[strKey];
        }
        return null;
    }

    public float GetSpeed(LeverPlatformType type)
    {
        // The heavier side moves negative: left 3 and right 1 with Speed 1 give -4 for the left
        // and 4 for the right; equal masses give 0.
        if (type == LeverPlatformType.kLeft) return -(_fLeftMass - _fRightMass) * 2 * Speed;
        return -(_fRightMass - _fLeftMass) * 2 * Speed;
    }

    public int GetMoveDirection(LeverPlatformType type)
    {
        if (type == LeverPlatformType.kLeft) return _nLeftDirection;
        return _nRightDirection;
    }

    /// <summary>
    /// Mirrors codes across sides: 1 on one side sets 2 on the other, 2 sets 1, and 3 sets 3 on
    /// both. Any other value is stored on this side with 0 on the other. Example: (kLeft, 2) leaves
    /// left at 2 and right at 1.
    /// </summary>
    public void SetMoveDirection(LeverPlatformType type, int nDirection)
    {
        if (type == LeverPlatformType.kLeft)
        {
            _nLeftDirection = nDirection;
            if (nDirection == 1)
            {
                _nRightDirection = 2;
            }
            else if (nDirection == 2)
            {
                _nRightDirection = 1;
            }
            else if (nDirection == 3)
            {
                _nRightDirection = 3;
            }
            else
            {
                _nRightDirection = 0;
            }

        }
        else
        {
            _nRightDirection = nDirection;
            if (nDirection == 1)
            {
                _nLeftDirection = 2;
            }
            else if (nDirection == 2)
            {
                _nLeftDirection = 1;
            }
            else if (nDirection == 3)
            {
                _nLeftDirection = 3;
            }
            else
            {
                _nLeftDirection = 0;
            }
        }
    }

}

/// <summary>
/// One tracked body: the lever side it counts toward, the rigidbody whose mass is summed, and
/// whether the exit message keeps it.
/// </summary>
public class LeverPlatformCollisionItem
{
    public LeverPlatformType type;              // 类型
    public Rigidbody2D rigidbody2D;             // 刚体
    public bool isTouchLeverPlatform;           // 是否接触到杠杆底部平台

    // 构造函数
    public LeverPlatformCollisionItem()
    {
        type = LeverPlatformType.kLeft;
        rigidbody2D = null;

        isTouchLeverPlatform = false;
    }

    public LeverPlatformCollisionItem(LeverPlatformType type, Rigidbody2D rigidbody2D, bool isTouchLeverPlatform)
    {
        this.type = type;
        this.rigidbody2D = rigidbody2D;

        this.isTouchLeverPlatform = isTouchLeverPlatform;
    }
}
