/*
 * Keeps the hero's collider inside the level limits each frame, and turns a crossing on a chosen
 * side into either a push back to the limit or a lost life. The limits are read from GameControl
 * in OnEnable and again on every EN_UPDATE_LEVELLIMIT event. That listener is registered in
 * OnEnable and removed in OnDisable. Start caches the CharacterBehavior and BoxCollider2D that
 * Update reads. Update does nothing while the hero is dead or no limits are known.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerBounds : MonoBehaviour 
{
	/// <summary>
	/// Each side takes one value. Nothing skips the check, Constrain only clamps, and Kill costs a
	/// life and clamps, or inside an instance clamps and returns to the level.
	/// </summary>
	public enum BoundsBehavior
	{
		Nothing = 0,
		Constrain = 0x1,
		Kill = 0x2
	}
	
	public PlayerBounds.BoundsBehavior Above = PlayerBounds.BoundsBehavior.Constrain;
	public PlayerBounds.BoundsBehavior Below = PlayerBounds.BoundsBehavior.Kill;
	public PlayerBounds.BoundsBehavior Left = PlayerBounds.BoundsBehavior.Constrain;
    public PlayerBounds.BoundsBehavior Right = PlayerBounds.BoundsBehavior.Constrain;
    
    protected LevelLimits _bounds;
    protected CharacterBehavior _player;
    protected BoxCollider2D _boxCollider;
    private bool hasRevive = false;
    
    private void OnEnable()
    {
    	AddListener();
    	_bounds = ISingleton<GameControl>.Instance().GetLevelBounds();
    	
    }
    
    private void OnDisable()
    {      	
    	RemoveListener();
    }
    
    private void Start()
    {
        this._player = base.GetComponent<CharacterBehavior>();
        this._boxCollider = base.GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
    	if (_player.BehaviorState.IsDead)
		{
			return;
		}
		
    	if (_bounds == null)
    	{
    		return;
    	}
    	
        // This is half the collider's extent in world units, and Abs keeps a flipped (negative)
        // scale from shrinking it. Example: size (1, 2) with scale (-2, 1) gives (1, 1).
        Vector2 size = new Vector2(this._boxCollider.size.x * Mathf.Abs(base.transform.localScale.x), this._boxCollider.size.y * Mathf.Abs(base.transform.localScale.y)) / 2f;
       
        if (this.Above != PlayerBounds.BoundsBehavior.Nothing)
        {         	
            // The top edge uses the half height. With TopLimit 10 and a half height of 1, y 9.5
            // gives 10.5 > 10, so the hero is moved to y 9.
            if ((base.transform.position.y + size.y) > _bounds.TopLimit)
            {
                ApplyBoundsBehavior(this.Above, new Vector2(base.transform.position.x, _bounds.TopLimit - size.y));
            }
        }
       
        if (this.Below != PlayerBounds.BoundsBehavior.Nothing)
        {         	
            // The bottom check compares the pivot itself, with no half-size offset, and clamps the
            // pivot to BottomLimit.
            if (base.transform.position.y < _bounds.BottomLimit)
            {
                ApplyBoundsBehavior(this.Below, new Vector2(base.transform.position.x, _bounds.BottomLimit));
            }
        }
       
        if (this.Right != PlayerBounds.BoundsBehavior.Nothing)
        {          	
            if ((base.transform.position.x + size.x) > _bounds.RightLimit)
            {
                ApplyBoundsBehavior(this.Right, new Vector2(_bounds.RightLimit - size.x, base.transform.position.y));
            }
        }
        
        if (this.Left != PlayerBounds.BoundsBehavior.Nothing)
        {
            if ((base.transform.position.x - size.x) < _bounds.LeftLimit)
            {               	
                ApplyBoundsBehavior(this.Left, new Vector2(_bounds.LeftLimit + size.x, base.transform.position.y));
            }
        }
    }

    private void ApplyBoundsBehavior(BoundsBehavior behavior, Vector2 constrainedPosition)
    {
    	// Outside an instance a Kill costs one life. IsPlayDeathAnim makes repeated frames below
    	// the limit count only once, and while it is set the method returns before moving the
    	// hero.
    	if ((behavior == BoundsBehavior.Kill) && !ISingleton<GameControl>.Instance().bInstance)
    	{
			if (ISingleton<GameDataManager>.Instance().IsPlayDeathAnim)
			{
				return;
			}
			
			ISingleton<GameDataManager>.Instance().IsPlayDeathAnim = true;
			ISingleton<GameDataManager>.Instance().SubBlood(1);
			
			Messenger.Broadcast(SystemEventType.EN_HERO_DEAD);
			Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_OUT);
		}
		
       	// Both Constrain and Kill reach this line, so a killed hero is also held at the limit.
       	transform.position = new Vector3(constrainedPosition.x, constrainedPosition.y, transform.position.z);   
        		
		// Inside an instance no life is taken: the hero is clamped first and then ReturnLevel is
		// called.
		if ((behavior == BoundsBehavior.Kill) && ISingleton<GameControl>.Instance().bInstance)
		{
			ISingleton<GameControl>.Instance().ReturnLevel();
		}
    }
	
	/// <summary>
	/// Stops the EN_UPDATE_LEVELLIMIT listener from being added or removed twice across repeated
	/// enable and disable.
	/// </summary>
	private bool _bInitListener = false;
    
    private void AddListener() 
    {
    	if (_bInitListener)
		    return;
		
		_bInitListener = true;
		Messenger.AddListener(UpdateLevelBounds, SystemEventType.EN_UPDATE_LEVELLIMIT);
    }
    
    private void RemoveListener()
    {
    	if (!_bInitListener)
		    return;
    		
    	_bInitListener = false;
		Messenger.RemoveListener(UpdateLevelBounds, SystemEventType.EN_UPDATE_LEVELLIMIT);
    }
    
    private void UpdateLevelBounds()
    {
    	_bounds = ISingleton<GameControl>.Instance().GetLevelBounds();
    }
    	
}
