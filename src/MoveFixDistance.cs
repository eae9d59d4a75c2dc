/*
 * Steps an object by moveDistance toward targetPostion each time Play is called, down for
 * direction 0 and up for direction 1, and snaps it exactly onto the target when a step reaches or
 * passes it. On arrival it broadcasts EN_MOVEFIXDISTANCE_CHECK and turns off auto-drop. While
 * auto-drop is on, Update slides the object back down to its Awake height once autoDropDelay has
 * passed since the last Play. Objects given to SetMoveBinding follow the steps when
 * isMoveWithCollision is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveFixDistance : MonoBehaviour {

    public float dropSpeed = 1f;
    public bool isMoveWithCollision;

    public bool isAutoDrop;
    public float autoDropDelay;

	public float moveDistance;
	public float targetPostion;
	private float _fStartPosition;

    private bool _bCanDrop;

	private List<GameObject> _goMoveBindingList = new List<GameObject>();
	private List<Vector3> _v3MoveBindingPositionDeltaList = new List<Vector3>();

	void Awake()
	{
		_fStartPosition = this.transform.localPosition.y;
	}

	void Update()
	{
		if (isAutoDrop)
		{
			// Example: starting at 0 with a target of 300, one Play(1) lifts the object to 100.
			// After the delay it falls at dropSpeed per second, and it is clamped back to 0 once
			// it passes below.
			if (this.transform.localPosition.y != targetPostion && _bCanDrop)
			{
				if (this.transform.localPosition.y <= _fStartPosition)
				{
					this.transform.localPosition = new Vector3(this.transform.localPosition.x, _fStartPosition, this.transform.localPosition.z);
				}
				else
				{
					this.transform.localPosition += dropSpeed * Time.deltaTime * Vector3.down;
				}
			}
		}
	}

	/// <summary>
	/// Stores each bound object's offset from this object at the time of the call, and
	/// SetMoveBindingPositionToTarget later uses these offsets.
	/// </summary>
	public void SetMoveBinding(List<GameObject> list)
	{
		_v3MoveBindingPositionDeltaList = new List<Vector3>();
		_goMoveBindingList = list;
		for (int i = 0; i < _goMoveBindingList.Count; i++)
		{
			_v3MoveBindingPositionDeltaList.Add(this.transform.localPosition - _goMoveBindingList[i].transform.localPosition);
		}
	}

	public void Play(int nDirection = 0)
	{
        if (isAutoDrop)
        {
            // Each Play restarts the delay, so repeated presses keep the object from falling.
            _bCanDrop = false;
            StopCoroutine("CanDrop");
            StartCoroutine("CanDrop");
        }

		if ((nDirection == 0 && this.transform.localPosition.y <= targetPostion) ||
			(nDirection == 1 && this.transform.localPosition.y >= targetPostion))
		{
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, targetPostion, this.transform.localPosition.z);
			SetMoveBindingPositionToTarget();
			Messenger.Broadcast(SystemEventType.EN_MOVEFIXDISTANCE_CHECK);
            isAutoDrop = false;
		}
		else
		{
			// When the target is not yet reached, one step is applied and then checked again. A
			// step that overshoots is pulled back to the exact target.
			Vector3 v3 = moveDistance * (nDirection == 0 ? Vector3.down : Vector3.up);
			this.transform.localPosition += v3;
			ChangeMoveBindingPosition(v3);
			if ((nDirection == 0 && this.transform.localPosition.y <= targetPostion) ||
			   (nDirection == 1 && this.transform.localPosition.y >= targetPostion))
			{
				this.transform.localPosition = new Vector3(this.transform.localPosition.x, targetPostion, this.transform.localPosition.z);
				SetMoveBindingPositionToTarget();
				Messenger.Broadcast(SystemEventType.EN_MOVEFIXDISTANCE_CHECK);
                isAutoDrop = false;
			}
		}
	}

	public bool Check()
	{
		// Exact float equality works here because reaching the target always sets y to
		// targetPostion exactly.
		if (this.transform.localPosition.y == targetPostion)
		{
			return true;
		}
		return false;
	}

	void ChangeMoveBindingPosition(Vector3 v3Delta)
	{
		// The auto-drop in Update does not move bound objects; only Play steps and snaps do.
		if (!isMoveWithCollision) return;
		for (int i = 0; i < _goMoveBindingList.Count; i++)
		{
			_goMoveBindingList[i].transform.localPosition += v3Delta;
		}
	}

	void SetMoveBindingPositionToTarget()
	{
		if (!isMoveWithCollision) return;
		for (int i = 0; i < _goMoveBindingList.Count; i++)
		{
			// The offsets are stored per index, so the list must not change between SetMoveBinding
			// and this call.
			_goMoveBindingList[i].transform.localPosition = this.transform.localPosition - _v3MoveBindingPositionDeltaList[i];
		}
	}

    IEnumerator CanDrop()
    {
        yield return new WaitForSeconds(autoDropDelay);
        _bCanDrop = true;
    }
}
