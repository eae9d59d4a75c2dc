/*
 * Acts as one switch in a colour sequence and broadcasts its group and index whenever any 2D
 * trigger touches it. Switches set up by SetDropParam also fall after a delay and destroy
 * themselves when touched or when their life runs out. Switches without that setup stay where they
 * are placed.
 */
using UnityEngine;

public class ColorfulSwitch : MonoBehaviour
{
    public int groupID;
    public int colorfulSwitchID;

    private bool _bDrop = false;

    private float _fDropSpeed = 0.0f;

    private float _fLifeCycle = 0.0f;

	private float _fDelay;

    private bool _bCanHide = false;

	void Update()
	{
        // After the delay ends, the switch moves _fDropSpeed units each frame, not per second,
        // until the life falls below zero. Destroy takes effect after the frame, so the last step
        // still moves it.
        if (_bDrop)
        {
			if (_fDelay < 0f) {
				if (_fLifeCycle < 0f) {
					Destroy (gameObject);
				}
				_fLifeCycle -= Time.deltaTime;
				transform.localPosition += _fDropSpeed * Vector3.down;
			} else {
				_fDelay -= Time.deltaTime;
			}
        }
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		Messenger.Broadcast<int, int>(SystemEventType.EN_COLORFULSWITCH_ON, groupID, colorfulSwitchID);
		if (_bCanHide)
		{
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Marks the switch as spawned: it drops, expires, and is destroyed on its first trigger
	/// contact.
	/// </summary>
	public void SetDropParam(float fDropSpeed, float fLifeCycle, float fDelay, int nGroupID, int nColorfulSwitchID)
    {
		_bDrop = true;
        _fDropSpeed = fDropSpeed;
        _fLifeCycle = fLifeCycle;
        _fDelay = fDelay;
        groupID = nGroupID;
        colorfulSwitchID = nColorfulSwitchID;
        _bCanHide = true;
    }
}
