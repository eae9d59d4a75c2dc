/*
 * Idle state of an owner object: it always accepts entry, has no start or end step, plays the
 * "Idle" animation on every Process tick and stops the actor's action on Exit.
 */
using UnityEngine;

namespace GALNELOR
{
    internal class FSMIdle : IFSMState
    {
        // actor 对象
        private readonly BaseObject owner;
    
        public FSMIdle(IFSM fsm)
        {
            owner = fsm.Owner;
        }
    
        #region implement interface IFSMState
        public T GetOwner<T>() where T : BaseObject
        {
            return owner as T;
        }
    
        public bool Verify(IFSMContext context)
        {
            return true;
        }
    
        public void Enter(IFSMContext context)
        {
        }
    
        /// <summary>
        /// Stops the current action so the next state does not inherit it.
        /// </summary>
        public void Exit(IFSMContext context)
        {
            if (owner.actor != null) {
                owner.actor.StopAction ();
            }
        }
    
        public bool Start(IFSMContext context)
        {
            return true;
        }
    
        public bool End(IFSMContext context)
        {
            return true;
        }
    
        /// <summary>
        /// Called every tick; Play is issued each time with the fixed name "Idle".
        /// </summary>
        public void Process(IFSMContext context)
        {
            owner.actor.Play("Idle");
        }
        #endregion
    
    }
}
