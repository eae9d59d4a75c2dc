/*
 * The battle camera, added to the MainCamera-tagged camera when a level starts and removed when
 * it ends. Each LateUpdate it either pans to a target (SetCameraPos with follow off: a door; on
 * arrival it sends EN_DOOR_PLAY_ANIMATION with that target), holds a locked position
 * (ResetCameraPos: a boss arena), or, while FollowsPlayer, follows the current hero smoothly. The
 * view is kept inside the level limits. ZoomCustom changes the orthographic size from start to end
 * over the given seconds and then sends EN_CUSTOM_CAMERA_ZOOM_FINISH; the size is restored when
 * the controller is removed.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public bool FollowsPlayer = true;       // 是否跟随英雄
    public float FollowSpeed = 8f;          // 跟随平滑
    public float PanSpeed = 1200f;          // 移向目标的速度（每秒）

    protected Camera _camera;
    protected Transform _panTarget;
    protected bool _panReported;
    protected bool _locked;
    protected Vector3 _lockPosition;

    protected bool _zooming;
    protected float _zoomStart;
    protected float _zoomEnd;
    protected float _zoomTime;
    protected float _zoomElapsed;
    protected float _defaultSize = -1f;

    void Awake()
    {
        _camera = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        if (_camera != null && _defaultSize > 0f)
        {
            _camera.orthographicSize = _defaultSize;
        }
    }

    void LateUpdate()
    {
        float dt = Time.deltaTime;
        UpdateZoom(dt);

        HeroObject hero = ISingleton<GameDataManager>.Instance().Hero;
        if (hero == null || hero.Obj == null)
            return;

        Vector3 pos = transform.position;
        if (_panTarget != null)
        {
            Vector3 goal = Clamp(_panTarget.position);
            Vector2 next = Vector2.MoveTowards(new Vector2(pos.x, pos.y), new Vector2(goal.x, goal.y), PanSpeed * dt);
            pos = new Vector3(next.x, next.y, pos.z);
            if (!_panReported && Mathf.Abs(next.x - goal.x) < 0.5f && Mathf.Abs(next.y - goal.y) < 0.5f)
            {
                _panReported = true;
                Messenger.Broadcast<Transform>(SystemEventType.EN_DOOR_PLAY_ANIMATION, _panTarget);
            }
        }
        else if (_locked)
        {
            pos = Follow(pos, _lockPosition, dt);
        }
        else if (FollowsPlayer)
        {
            pos = Follow(pos, Clamp(hero.Obj.transform.position), dt);
        }
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
    }

    protected Vector3 Follow(Vector3 pos, Vector3 goal, float dt)
    {
        float t = Mathf.Clamp01(FollowSpeed * dt);
        return new Vector3(Mathf.Lerp(pos.x, goal.x, t), Mathf.Lerp(pos.y, goal.y, t), pos.z);
    }

    /// <summary>
    /// 镜头中心限制在关卡边界内
    /// </summary>
    protected Vector3 Clamp(Vector3 goal)
    {
        LevelLimits limits = ISingleton<GameControl>.Instance().GetLevelBounds();
        if (limits == null || _camera == null)
            return goal;

        float halfH = _camera.orthographicSize;
        float halfW = halfH * _camera.aspect;
        float x = limits.RightLimit - limits.LeftLimit > halfW * 2f
            ? Mathf.Clamp(goal.x, limits.LeftLimit + halfW, limits.RightLimit - halfW)
            : (limits.LeftLimit + limits.RightLimit) / 2f;
        float y = limits.TopLimit - limits.BottomLimit > halfH * 2f
            ? Mathf.Clamp(goal.y, limits.BottomLimit + halfH, limits.TopLimit - halfH)
            : (limits.BottomLimit + limits.TopLimit) / 2f;
        return new Vector3(x, y, goal.z);
    }

    public Vector2 GetCameraPos()
    {
        return new Vector2(transform.position.x, transform.position.y);
    }

    /// <summary>
    /// follow 为 false 时镜头移到 target（到达后通知开门动画）；为 true 时重新跟随英雄
    /// </summary>
    public void SetCameraPos(Transform target, bool follow)
    {
        if (follow)
        {
            _panTarget = null;
            FollowsPlayer = true;
        }
        else
        {
            _panTarget = target;
            _panReported = false;
        }
    }

    /// <summary>
    /// follow 为 false 时镜头锁定在 pos（Boss 战）；为 true 时解除锁定，跟随英雄
    /// </summary>
    public void ResetCameraPos(Vector3 pos, bool follow = false)
    {
        if (follow)
        {
            _locked = false;
            FollowsPlayer = true;
        }
        else
        {
            _locked = true;
            _lockPosition = pos;
        }
    }

    public void ZoomCustom(float start, float end, float time)
    {
        if (_camera == null)
        {
            Messenger.Broadcast(SystemEventType.EN_CUSTOM_CAMERA_ZOOM_FINISH);
            return;
        }
        if (_defaultSize < 0f)
        {
            _defaultSize = _camera.orthographicSize;
        }
        _zoomStart = start;
        _zoomEnd = end;
        _zoomTime = time;
        _zoomElapsed = 0f;
        _zooming = true;
        _camera.orthographicSize = start;
        UpdateZoom(0f);
    }

    protected void UpdateZoom(float dt)
    {
        if (!_zooming)
            return;
        _zoomElapsed += dt;
        if (_zoomTime <= 0f || _zoomElapsed >= _zoomTime)
        {
            _camera.orthographicSize = _zoomEnd;
            _zooming = false;
            Messenger.Broadcast(SystemEventType.EN_CUSTOM_CAMERA_ZOOM_FINISH);
            return;
        }
        _camera.orthographicSize = Mathf.Lerp(_zoomStart, _zoomEnd, _zoomElapsed / _zoomTime);
    }
}
