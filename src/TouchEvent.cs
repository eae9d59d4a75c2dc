/*
 * Turns touch, mouse and keyboard input into hero movement and game events once the hero player
 * exists. Each frame, Update calls TouchRayButton. On Android and iPhone, that casts a ray from
 * the UI camera for every finger. Elsewhere, it casts one ray for the held left mouse button and
 * then reads keys. Hits are matched by object name (ControlLeft, ControlRight, Attack) to set
 * horizontal move, start attacks and broadcast battle button events. The other public Touch
 * methods broadcast raw pointer events with screen positions and share isTouchBegin_ with each
 * other.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchEvent : MonoBehaviour {

	/// <summary>
	/// Previous two-finger distance; a pinch event carries the current distance minus this, e.g.
	/// fingers 200 then 260 pixels apart broadcast 60.
	/// </summary>
	float lastdistance_ = 0;
	float curdistance_ = 0;
	/// <summary>
	/// Set on a mouse press of either button and cleared on any release in TouchEnd or on the first
	/// held left-button frame in TouchMoved.
	/// </summary>
	bool isTouchBegin_ = false;
    Camera UICamera_;
   
    /// <summary>
    /// With the mouse these flags persist while the button is held and are read on release; with
    /// touch they are rebuilt and reset within each TouchEventToButton call.
    /// </summary>
    bool isTouchLeftBtn_ = false;
    bool isTouchRightBtn_ = false;

    /// <summary>
    /// Cleared at the start of each TouchEventToButton call, then holds at most one hit object per
    /// finger.
    /// </summary>
    List<GameObject> objList_= new List<GameObject>();
	void Start () {
        // If no object carries the tag, FindGameObjectWithTag returns null and this line throws.
        UICamera_ = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
        // Every path below dereferences Hero.Player, so all input is ignored until it exists.
        if (ISingleton<GameControl>.Instance() == null || ISingleton<GameDataManager>.Instance().Hero == null || ISingleton<GameDataManager>.Instance().Hero.Player == null)
        {
            return;
        }
        
        TouchRayButton();
    }

	//触更开始
	public void TouchBegin()
	{
		//单点触控
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
            // Only the first touch is tracked for single-point events.
            if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					Messenger.Broadcast<Vector3>(SystemEventType.EN_TOUCH_EVENT_BEGIN, new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
				}
        	}
        }
        else
		{
			if(Input.GetMouseButtonDown(0))
			{
				Messenger.Broadcast<Vector3>(SystemEventType.EN_TOUCH_EVENT_BEGIN, Input.mousePosition);
				isTouchBegin_ = true;
			}
            if (Input.GetMouseButtonDown(1))
			{
				// A right press also marks the start, which enables right-drag moves in
				// TouchMoved.
				isTouchBegin_ = true;
			}
        }
	}

	//触更结束
	public void TouchEnd()
	{
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
		
			//单点触控
            if (Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					Messenger.Broadcast<Vector3>(SystemEventType.EN_TOUCH_EVENT_END, new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
				}
			}
        }
        else
		{
			// Releasing either button ends the touch and clears the start flag.
			if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
			{
				Messenger.Broadcast<Vector3>(SystemEventType.EN_TOUCH_EVENT_END, Input.mousePosition);
				isTouchBegin_ = false;
			}
        }
	}


	//触更
	public void Touching()
	{
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{

			//单点触控
            if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Stationary ||  Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					Messenger.Broadcast<Vector3>(SystemEventType.EN_TOUCH_EVENT_STAY, new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
				}
			}
        }
        else
		{
			if(Input.GetMouseButton(0))
			{
				Messenger.Broadcast<Vector3>(SystemEventType.EN_TOUCH_EVENT_STAY, Input.mousePosition);
			}
        }
	}

	//视角拉近 拉远
	public void TouchPinch(){
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{

			// 双点触控
            if (Input.touchCount > 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
				{
					lastdistance_ = Mathf.Abs(Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position));
				}
				if(Input.GetTouch(1).phase == TouchPhase.Moved)
				{
					// Only the second finger's movement triggers an update, so the distance is
					// re-measured only when that finger moves.
					curdistance_ = Mathf.Abs(Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position));
					Messenger.Broadcast<float>(SystemEventType.EN_TOUCH_EVENT_PINCH, curdistance_-lastdistance_);
					lastdistance_ = curdistance_;
				}
			}
		
        }
        else
		{
			// The scroll delta is forwarded unchanged as the pinch amount.
			if(Input.GetAxis("Mouse ScrollWheel")!=0)
			{
				Messenger.Broadcast<float>(SystemEventType.EN_TOUCH_EVENT_PINCH, Input.GetAxis("Mouse ScrollWheel"));
			}
        }
	}

	//移动
	public void TouchMoved()
	{
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			//单点触控
            if (Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					Messenger.Broadcast<Vector3>(SystemEventType.EN_TOUCH_EVENT_MOVE, new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
				}
			}
        }
        else
		{
                // Right-drag reports moves only between a press and the next release, or until a
                // left hold clears the flag.
                if (Input.GetMouseButton(1) && isTouchBegin_)
			{
				Messenger.Broadcast<Vector3>(SystemEventType.EN_TOUCH_EVENT_MOVE, Input.mousePosition);
			}

			if(Input.GetMouseButton(0))
			{
				// On the press frame GetMouseButton is also true, so the flag is consumed here
				// instead of reporting the press position as a move.
				if(isTouchBegin_)
				{
					isTouchBegin_ = false;
				}
				else
				{
					Messenger.Broadcast<Vector3>(SystemEventType.EN_TOUCH_EVENT_MOVE, Input.mousePosition);
				}
			}
        }
	}


    //触摸射线按钮UI
    public void TouchRayButton()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			TouchEventToButton();
        }
        else
        {
            // Release is checked first, so on the release frame no ray is cast.
            if (Input.GetMouseButtonUp(0))
            {
                // The hero is stopped only if a direction button was pressed, leaving
                // keyboard-driven movement untouched.
                if (isTouchLeftBtn_ || isTouchRightBtn_)
                {
                    //停下
					ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(0f);
					ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsPush = false;
                }

                isTouchLeftBtn_ = false;
                isTouchRightBtn_ = false;
                // Button up is broadcast on every left release, whether or not a button was hit.
                Messenger.Broadcast(UIEventType.EN_UI_LEFT_RIGHT_BUTTON_UP);
            }
            else if (Input.GetMouseButton(0))//实时位置
            {
                Ray ray = UICamera_.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                // Only 3D colliders are found; the nearest hit object decides the button.
                if (Physics.Raycast(ray, out hit))
                {
                    Debug.DrawLine(ray.origin, hit.point);
                    GameObject hitobj = hit.collider.gameObject;
                    Logger.Info("click object name is " + hitobj.name);
                    //Hit UI游戏中的按钮
					if (hitobj.name.Equals("ControlLeft"))
					{
						isTouchLeftBtn_ = true;
						ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(-1f);
						Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Left);
					}
					else if (hitobj.name.Equals("ControlRight"))
					{
						isTouchRightBtn_ = true;
						ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(1f);
						Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Right);
					}
					else
					{
						// Pointing at anything else stops a button-driven move and clears the flags.
						if (isTouchLeftBtn_ || isTouchRightBtn_)
						{
							ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(0f);
							ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsPush = false;
						}
						isTouchLeftBtn_ = false;
						isTouchRightBtn_ = false;
					}
					
					// Checked separately from the direction buttons; it fires on every held frame
					// over Attack.
					if (hitobj.name.Equals("Attack"))
					{
						ISingleton<GameDataManager>.Instance().StartAttack();
						Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Attack);
					}
					
                }
            }
            // Keys are read every desktop frame after mouse handling and may override the move
            // value just set.
            InputKyeDown();
        }

    }



	public void TouchEventToButton()
	{
		objList_.Clear();
		//检测手指头触更到的按钮
		for (int i = 0; i < Input.touchCount; ++i)
		{
			// Each finger is tested, so one finger can steer while another attacks.
			Ray ray = UICamera_.ScreenPointToRay(Input.GetTouch(i).position);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit))
			{
				objList_.Add(hit.collider.gameObject); 
			}
		}
		
		//遍历点击列表
		foreach(GameObject hitobj in objList_)
		{
			//Hit UI游戏中的按钮
			if (hitobj.name.Equals("ControlLeft"))
			{
				isTouchLeftBtn_ = true;
				Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Left);
			}
			else if (hitobj.name.Equals("ControlRight"))
			{
				isTouchRightBtn_ = true;
				Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Right);
			}
			else if (hitobj.name.Equals("Attack"))
			{
				ISingleton<GameDataManager>.Instance().StartAttack();
				Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Attack);
			}
		}

		// Both or neither direction pressed means stop. For example, one finger on left and one on
		// right gives 0. With no direction finger, stop and button up are sent every frame.
		if ((isTouchLeftBtn_ && isTouchRightBtn_) || (!isTouchLeftBtn_ && !isTouchRightBtn_))
		{
			//停下
			ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(0f);
			Messenger.Broadcast(UIEventType.EN_UI_LEFT_RIGHT_BUTTON_UP);
			ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsPush = false;
		}
		else if (isTouchLeftBtn_)
		{
			ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(-1f);
		}
		else if (isTouchRightBtn_)
		{
			ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(1f);
		}

		// Reset so the next frame judges direction only from the fingers then present.
		isTouchLeftBtn_ = false;
		isTouchRightBtn_ = false;
	}

    //键盘输入
    public void InputKyeDown()
    {
        // Keys are ignored while time scale is below 0.05, e.g. when paused.
        if (Time.timeScale < 0.05)
        {
            return;
        }

        // If both directions are held, the right check runs later, so +1 is the value left for
        // that frame; both events are broadcast.
        if (Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.LeftArrow))
        {
			ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(-1f);
			Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Left);
        }

        if (Input.GetKey(KeyCode.C) || Input.GetKey(KeyCode.RightArrow))
        {
			ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(1f);
			Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Right);
            
        }

        // Releasing any direction key sets a small move value, stores the hero's world position in
        // HeroPosition and ends the push state.
        if (Input.GetKeyUp(KeyCode.Z) || Input.GetKeyUp(KeyCode.C) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
			ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(0.01f);

            ISingleton<GameDataManager>.Instance().HeroPosition = ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position;

            Messenger.Broadcast(UIEventType.EN_UI_LEFT_RIGHT_BUTTON_UP);
			ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsPush = false;
        }

        // Jump starts on key press; the matching jump-end events are sent on release below.
        if (Input.GetKeyDown(KeyCode.Space))
        {
			ISingleton<GameDataManager>.Instance().Hero.Player.JumpStart();
            Messenger.Broadcast(SystemEventType.EN_FLY_START);
            Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Jump);
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            Messenger.Broadcast(UIEventType.EN_UI_JUMP_END);
            Messenger.Broadcast<bool>(UIEventType.EN_UI_JUMP_END, true);
        }

        //f 攻击
        if (Input.GetKeyDown(KeyCode.F))
        {
            if (ISingleton<LoadingPanelMgr>.Instance().CurrNumber < ISingleton<LoadingPanelMgr>.Instance().MaxNumber)
            {
            }
            
			ISingleton<GameDataManager>.Instance().StartAttack();
            Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Attack);
        }

        //q 切换英雄
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Hero switching is allowed only while the battle data enables the change button.
            if (ISingleton<SystemBattleDataManager>.Instance().EnableChangeBtn)
            {
                ISingleton<GameDataManager>.Instance().ChangeMyHero();

                Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Change);
            }
        }
    }

}
