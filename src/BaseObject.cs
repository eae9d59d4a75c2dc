/*
 * Base of every game entity (heroes, enemies, goods, nature, effects, scenes). It is a plain class
 * holding the GameObject made from its resource: InitObj instantiates the cached resource named
 * ResourceName at once, applies the initial pose and hands the object to Interface_ through
 * DownloadCompleteHandleEvent. It also owns the object's state machine: UpdateFSM pushes a state
 * (see FSMMachine), CurrentFSMState and CurrentContext tell what runs. The states are advanced by
 * the pushes of the skills and controllers, so Update has nothing of its own to do.
 */
using UnityEngine;
using GALNELOR;

public class BaseObject
{
    protected GameObject Obj_;
    protected GameInterface Interface_;

    public string ResourceName { get; set; }

    public Vector3 initPosition;
    public Quaternion initRotation = Quaternion.identity;
    public Vector3 initScale = Vector3.one;

    /// <summary>
    /// Plays the actions of this object's states; null for objects without one.
    /// </summary>
    public Actor actor;

    /// <summary>
    /// Set once the object has been placed or has moved, so Reset puts it back.
    /// </summary>
    protected bool hasChanged;

    public bool IsDelete { get; set; }

    private FSMMachine fsm_;

    public GameObject Obj
    {
        get { return Obj_; }
    }

    public FSMStateSet CurrentFSMState
    {
        get { return fsm_ == null ? FSMStateSet.Idle : fsm_.CurrentState; }
    }

    public IFSMContext CurrentContext
    {
        get { return fsm_ == null ? null : fsm_.CurrentContext; }
    }

    public virtual void InitObj()
    {
        if (Obj_ == null)
        {
            Object res = ISingleton<GameResourceManager>.Instance().GetAssetBundleObj(ResourceName);
            if (res == null)
            {
                Logger.e("资源未加载：" + ResourceName);
                return;
            }
            Obj_ = Object.Instantiate(res) as GameObject;
        }
        Obj_.transform.position = initPosition;
        Obj_.transform.rotation = initRotation;
        Obj_.transform.localScale = initScale;
        if (Interface_ != null)
        {
            Interface_.DownloadCompleteHandleEvent();
        }
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Stops what the framework runs for this object (its sequences); the GameObject is left to the
    /// caller.
    /// </summary>
    public virtual void Destroy()
    {
        SequencerModule.StopAll(this);
    }

    /// <summary>
    /// Puts a moved object back to its initial local pose, then lets the subclass restore its own
    /// state in SetChildProp.
    /// </summary>
    public virtual void Reset()
    {
        if (Obj_ != null && hasChanged)
        {
            Obj_.transform.localPosition = initPosition;
            Obj_.transform.localRotation = initRotation;
            Obj_.transform.localScale = initScale;
            hasChanged = false;
        }
        SetChildProp();
    }

    public virtual void SetChildProp()
    {
    }

    /// <summary>
    /// Pushes a state into the object's state machine; false when it was refused.
    /// </summary>
    public bool UpdateFSM(FSMStateSet state, IFSMContext context)
    {
        if (fsm_ == null)
        {
            fsm_ = new FSMMachine(this);
        }
        return fsm_.Update(state, context);
    }

    /// <summary>
    /// A skill event this object's sequence posted (relayed by SkillEventHelper).
    /// </summary>
    public virtual void OnEventPost(string eventName, string[] context)
    {
    }

    /// <summary>
    /// The end of a posted skill event.
    /// </summary>
    public virtual void OnEventPostEnd(string eventName, string[] context)
    {
    }

    /// <summary>
    /// Whether the object is near enough to the camera's view to be active: within half a screen
    /// around it.
    /// </summary>
    protected bool ManagerObjectActive()
    {
        Camera camera = Camera.main;
        if (camera == null || Obj_ == null)
        {
            return true;
        }
        Vector3 viewPoint = camera.WorldToViewportPoint(Obj_.transform.position);
        return viewPoint.x >= -0.5f && viewPoint.x <= 1.5f && viewPoint.y >= -0.5f && viewPoint.y <= 1.5f;
    }
}
