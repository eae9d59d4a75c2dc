/*
 * A platform that drops after the hero lands on it. A contact from above starts a timer and
 * records the start position. After Arg1 tenths of a second, Update moves the platform down by a
 * growing step. Once it has fallen for longer than _LiveTime it is destroyed, hidden and disarmed.
 * On frames where _Numbers is a multiple of UpdateFramesNumber, the start position is also tested
 * against the camera view before Reset may run.
 */
using UnityEngine;

public class DownPlatformObject :NatureObject
{
    private bool _IsDowm;
    private float _DowmTime;

    private float _Acc = 10.0f;//掉落的速度
    private float _LiveTime = 5.0f;//存活时间，如果出镜，并再存在时间_LiveTime就回收
    protected int _Numbers;

    private Vector3 InitPosition_ = Vector3.zero;
    public Vector2 ViewOffset = new Vector2(.5f,.5f);

    public DownPlatformObject(NatureModel model, NatureData data)
        : base(model, data)
    {
    }

    protected override void CallCollisionHero(GameObject obj)
    {
        // Ignores contacts after the fall has started, so the timer and start position are
        // recorded once per fall.
        if (_IsDowm)
        {
            return;
        }

        base.CallCollisionHero(obj);

        //如果英雄是从下面跑上来，不激活
        if (obj.transform.position.y < Obj.transform.position.y)
        {
            return;
        }

        _IsDowm = true;
        _DowmTime = 0;
        
        InitPosition_ = Obj.transform.position;
    }

    public override void Update()
    {
        if (_Numbers % ISingleton<GameDataManager>.Instance().UpdateFramesNumber == 0)
        {
            Vector3 viewPoint = Camera.main.WorldToViewportPoint(InitPosition_);

            // With the default ViewOffset of 0.5, the point counts as visible anywhere from -0.5
            // to 1.5 in viewport space on each axis.
            if (!(viewPoint.x >= -ViewOffset.x && viewPoint.x <= 1 + ViewOffset.x 
                && viewPoint.y >= -ViewOffset.y && viewPoint.y <= 1 + ViewOffset.y))
            {
                if (!_IsDowm && (_DowmTime - natureModel.Arg1 / 10) > _LiveTime)
                {
                    Reset();
                }
            }
        }

        if (!_IsDowm)
        {
            return;
        }

        _DowmTime += Time.deltaTime;

        if (_DowmTime >= (natureModel.Arg1 / 10))  
        {
            FreeFallSport();
        }
    }

    /// <summary>自由落体运动</summary> 
    private void FreeFallSport()
    {
        // The step is _Acc times the time already spent falling. With Arg1 = 10, at 1.5 s the
        // platform moves 10 × 0.5 = 5 units that frame.
        Obj.transform.Translate(Vector3.down * _Acc * (_DowmTime - natureModel.Arg1/10));

        if ((_DowmTime - natureModel.Arg1 / 10) > _LiveTime)
        {
            Destroy();
            Obj.SetActive(false);
            _IsDowm = false;
        }
    }

    public override void SetChildProp()
    {
        // Clears the falling flag so a recycled platform starts idle before the base setup runs.
        _IsDowm = false;
        base.SetChildProp();
    }
}
