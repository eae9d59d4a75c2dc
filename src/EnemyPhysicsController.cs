/// <summary>
/// Enemy Physics controller.
/// 敵方角色物理碰撞系統
/// 使用射線偵測
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class EnemyPhysicsController : MonoBehaviour {
     
    [Space(10)]
    [Header("AI Paramters")]
    public float JumpHeight = 0F;                                                                                         // AI參數 跳躍高度
    public Type_Move MoveType = Type_Move.ARTIFICIAL_INTELLIGENCE;                                                        // AI參數 移動類型
    public int MoveLength = 300;                                                                                          // AI參數 巡邏距離
    public Vector2 speed;                                                                                                 // AI參數 速度
    // Parameter
    // 參數
    public PhysicsControllerParameters Parameters;
    protected readonly List<RaycastHit2D> contactList = new List<RaycastHit2D>();                                         // 射線檢查碰撞列表
    public float RayOffset = 0.05f;                                                                                       // 射線長度
    public LayerMask PlatformMask = 25088;                                                                                // 射線有效碰撞Layer

    protected EnemyObject _EnemyObject;
    protected Rect _rayBoundsRectangle;
    protected BoxCollider2D _boxCollider;                                                                                // 自身碰撞 
    protected Vector2 _newPosition;
    protected Vector2 _speed;

    //Bullet
    //子彈
    public GameObject BulletProjectile;                                                                                   // 子彈
    public Transform BulletSendPoint;                                                                                     // 子彈發射位置

    #region PlatformRaycast
    //Editor only.
    //地圖設定資料
    public LayerMask EdgeColliderPlatformMask = 16384;
    #endregion
    private float jump = 0;
    private bool jumpUp = true;


    //Processes.初始化
    private void Awake () {
        _boxCollider = GetComponent<BoxCollider2D>();
    }
    private void Start()
    {
         _EnemyObject = ISingleton<GameObjectManager>.Instance().GetEnemyObject(gameObject);
    }
    // 更新時間觸發事件
    private void FixedUpdate()
    {
        // 判斷是否暫停
        if (_EnemyObject != null && !_EnemyObject.IsDead && !ISingleton<GameDataManager>.Instance().IsPauseGame)
        {
            // 清空射線列表
            contactList.Clear();

            // 如果力量不為零 則保持向下運動
            if (MoveType == Type_Move.ARTIFICIAL_INTELLIGENCE)
            {
                _speed.y += Parameters.Gravity * Time.deltaTime;
                _newPosition = new Vector2(0, Parameters.Gravity * Time.deltaTime * Time.deltaTime);
            }
            //Rate of Transform=Speed.moveDirection(+/-)* GameTime(s)
            // 速度變換方向*時間
            _newPosition = _speed * Time.deltaTime;
            //Set values to our Ray according to GameController informations.
            SetRaysParameters();
            //Cast Rays to the sides to determine if we can continue to move.
            // 左右判斷是否撞擊
            CastRaysToTheSides();
            //If we don't need to jump, then cast our rays below.
            if (MoveType != Type_Move.JUMPMOVEMENT)
            {
                CastRaysBelow();
            }
            //Calculate Velocity
            // 計算速度
            _speed = _newPosition / Time.deltaTime;
            //開啟AI則會移動
            if (MoveType == Type_Move.ARTIFICIAL_INTELLIGENCE)
            {
                Move();
            }
            // 開啟Jump則會跳躍移動
            if (MoveType == Type_Move.JUMPMOVEMENT)
            {
                Jump();
            }
            //確認巡邏距離
            if (CheckLength())
            {
                Flip();
            }
            _newPosition = Vector2.zero;
        }
        else if (_EnemyObject == null)
        {
            _EnemyObject = ISingleton<GameObjectManager>.Instance().GetEnemyObject(gameObject);
        }
        else if (_EnemyObject.IsDead)
        {
            //If the GameController died, then we will update for our GameController fall.
            var deltaMovementPos = new Vector2(0, Parameters.Gravity * Time.deltaTime * Time.deltaTime);
            transform.Translate(deltaMovementPos + _newPosition);
            _newPosition = _newPosition + deltaMovementPos;
        }
	}
    /// <summary>
    /// 巡邏距離判定
    /// </summary>
    /// <returns><c>true</c>, if length was checked, <c>false</c> otherwise.</returns>
    private bool CheckLength()
    {
        if (MoveLength != 0)
        {
            if (_EnemyObject.initPosition.x - transform.localPosition.x < -MoveLength && transform.localScale.x > 0f || _EnemyObject.initPosition.x - transform.localPosition.x > MoveLength && transform.localScale.x < 0f)
            {
                return true;
            }
        }
        return false;
        
    }
    /// <summary>
    /// 翻轉動作
    /// </summary>
    public void Flip()
    {
        _EnemyObject.Flip();
    }

    private void Move(){
        // 檢查活動中
        if (transform.gameObject.activeSelf)
        {
            //Move our GameController.
            // 移動敵人
            var deltaMovementPos = new Vector2(transform.localScale.x > 0f ? speed.x * Time.deltaTime : -speed.x * Time.deltaTime, 0);
            transform.Translate(deltaMovementPos + _newPosition);
        }
    }

	private void Jump(){
        // 檢查活動中
        if (transform.gameObject.activeSelf)
        {
            // 跳躍方向判定
            var jumparc = transform.localScale.x > 0f;
            // 修正座標
            var delDelaY = Time.deltaTime * speed.y;
            // 判斷拋物線最高點以及最低點
            if (jump < -JumpHeight)
            {
                jumpUp = true;
            }
            else if (jump >= JumpHeight)
            {
                jumpUp = false;
            }
            // 往下落
            if (!jumpUp)
            {
                delDelaY = -delDelaY;
            }
            // 累積Y座標
            jump += delDelaY;
            // 座標移動
            var deltaMovementPos = new Vector2(jumparc ? speed.x * Time.deltaTime : -speed.x * Time.deltaTime, delDelaY);
            transform.Translate(deltaMovementPos + _newPosition);
        }
    }
    // 發射一條射線往轉角尋找GamController是否有碰撞到Layer
    protected void CastRaysToTheSides()
    {
        //Where does our GameController move. (moveDirection)
        //Cast value: -1 or 1.
        // 判需要撞擊距離
        float directionX = transform.localScale.x;
        //Cast Ray range.
        // 計算射線長度
        float rayDistance = _rayBoundsRectangle.width / 2f + RayOffset;
        // 檢查敵人物件
        if (_EnemyObject != null)
        {
            rayDistance += Mathf.Abs(_EnemyObject.Speed.x * Time.deltaTime);
        }
        else
        {
            _EnemyObject = ISingleton<GameObjectManager>.Instance().GetEnemyObject(gameObject);
        }
        //Cast value.
        Vector2 rayVector = new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMin + 30f);
        // 發射射線
        RaycastHit2D raycastHit = UtilityFunction.PhysicsRayCast(rayVector, directionX * Vector2.right, rayDistance, PlatformMask, true, Color.red);
        // 成功發射 
        if (raycastHit.distance > 0)
        {
            float slopeAngle = Mathf.Abs(Vector2.Angle(raycastHit.normal, Vector2.up));
            //如果碰撞的物體最大角度大於patern 則觸發回頭以及列表紀錄
            if (slopeAngle > Parameters.MaximumSlopeAngle)
            {
                    Flip();
                    contactList.Add(raycastHit);
            }
        }

    }
    
    // 發射Ray往下直走射線，降低射線消耗效能
    protected void CastRaysBelow()
    {
        // 右邊安全區
        bool RightFaceVector = transform.localScale.x < 0f;


        //Cast Ray range.
        // 計算射線距離
        float rayDistance = _rayBoundsRectangle.height + RayOffset;

        //Cast value.

        Vector2 rayVector;

        if (RightFaceVector)
        {
            rayVector = new Vector2(_rayBoundsRectangle.xMin,
                        _rayBoundsRectangle.center.y + RayOffset);
        }
        else
        {
            rayVector = new Vector2(_rayBoundsRectangle.xMax,
            _rayBoundsRectangle.center.y + RayOffset);
        }
            //Get information about our raycast.
        RaycastHit2D hitInformation = UtilityFunction.PhysicsRayCast(rayVector, Vector2.down, rayDistance, PlatformMask, true, Color.blue);

        //If our raycast didn't hit anything, turn around.
        if (hitInformation)
        {
            
            //Add our hitinformation in our CollisionList.
            if (!contactList.Contains(hitInformation)) 
            {
                contactList.Add(hitInformation);
            }
            float slopeAngle = Mathf.Abs(Vector2.Angle(hitInformation.normal, Vector2.up));
            if (slopeAngle > 50f && _EnemyObject != null)
            {
                _EnemyObject.Flip();
            }
            else
            {
                _newPosition.y = rayDistance / 2 - hitInformation.distance;
            }
        }
        else 
        {
            _EnemyObject.Flip();
        }
    }
    // 射線往上射
    protected void CastRaysAbove()
    {

    }
    public void SetRaysParameters()
    {
        //Stores our Raycast bounds into a Rect. This will facilitate the Raycast later because that pretty much saves us a whole lot of problems.
        _rayBoundsRectangle = new Rect(_boxCollider.bounds.min.x, _boxCollider.bounds.min.y, _boxCollider.bounds.size.x, _boxCollider.bounds.size.y);
        #region Debug
        //Debug: Shows our raycast in our Editor.
        Debug.DrawLine(new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMin), new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMax));
        Debug.DrawLine(new Vector2(_rayBoundsRectangle.xMin, _rayBoundsRectangle.center.y), new Vector2(_rayBoundsRectangle.xMax, _rayBoundsRectangle.center.y));
        #endregion
    }
}
