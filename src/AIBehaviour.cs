/*
 * Forwards Unity's 2D trigger callbacks and animation events to whichever handler objects are
 * assigned in the two public fields; when a field is null, the matching events are dropped.
 */
using UnityEngine;

public class AIBehaviour : MonoBehaviour {
    public TriggerEnter2DInterface _Interface;
    public AnimationOverInterface _AniInterface;
    void OnTriggerEnter2D(Collider2D collider){
        if (_Interface != null) {
            _Interface.TriggerEnter2D(collider);
        }
    }
    
    public void OnTriggerStay2D(Collider2D collider){        
        if (_Interface != null) {
            _Interface.TriggerStay2D(collider);
        }
    }

    public void OnTriggerExit2D(Collider2D collider){        
        if (_Interface != null) {
            _Interface.TriggerExit2D(collider);
        }
    }

    /// <summary>
    /// Called by an animation event; the type string goes to the handler unchanged.
    /// </summary>
    public void AnimationCallBackEvent(string type)
    {
        if (_AniInterface != null) {
            _AniInterface.AnimationOverCallBack(type);
        }
    }
}
