/*
 * Moves this object opposite to a target's movement, scaled per axis, to make a parallax
 * background. The target is a chosen object, the hero's player, or the object named "Main Camera".
 * Start records the target's position, and each FixedUpdate applies the change since the last
 * step.
 */
using UnityEngine;       
public class FollowTargetMove : MonoBehaviour {
    public enum TargetType
    {
        Defult = 0,
        MainPlayer = 1,
        MainCamera = 2
    }

	[Header("Target")]
	public TargetType MyType;   
	public GameObject TargetObj;		
	protected Vector3 _targetLastPos;	
	protected Vector3 _targetNextPos;
    protected Transform _mainCameraTf;
	
	[Space(5)]
	[Header("Range")]
	//视差背景滑动比例
	[Range(-1f, 1f)]
	public float XMoveRatio = 1.0f;        
	[Range(-1f, 1f)]
	public float YMoveRatio = 1.0f;

	
	private void Start () {
        _mainCameraTf = GameObject.Find("Main Camera").transform;
		if (TargetType.Defult == MyType)
        {
			if (null != TargetObj) {
				_targetLastPos = new Vector3 (TargetObj.transform.position.x, TargetObj.transform.position.y, transform.position.z);
			}
		}else if(TargetType.MainPlayer == MyType){
			_targetLastPos = new Vector3(ISingleton<GameDataManager>.Instance().Hero.Player.transform.position.x, ISingleton<GameDataManager>.Instance().Hero.Player.transform.position.y, transform.position.z);
		}
        else if(TargetType.MainCamera == MyType)
        {
            _targetLastPos = new Vector3(_mainCameraTf.position.x, _mainCameraTf.position.y, transform.position.z);
        }
	}
	
	private void FixedUpdate() {
		// While following is off, _targetLastPos is not updated, so on resume all the movement
		// made in the meantime is applied in one step.
		if (!ISingleton<GameDataManager>.Instance().CameraControl.FollowsPlayer)
		{
			return;
		}
		
        // Rebinds to the camera and resets the last position, so the first step adds no jump.
        if ((TargetType.MainCamera == MyType) && (TargetObj != _mainCameraTf.gameObject))
        {
            TargetObj = _mainCameraTf.gameObject;
            _targetLastPos = new Vector3(_mainCameraTf.position.x, _mainCameraTf.position.y, transform.position.z);
        }

		if (null == TargetObj && TargetType.MainPlayer != MyType)
        {
			return;
		}
		
		if (TargetType.MainPlayer == MyType)
        {
			_targetNextPos = ISingleton<GameDataManager>.Instance().Hero.Player.transform.position;
		}else{
			_targetNextPos = TargetObj.transform.position;
		}
		
		// With XMoveRatio 0.5, a target moving 2 units right moves this object 1 unit left, and
		// negative ratios move it with the target. Z never changes.
		transform.position += new Vector3((_targetLastPos.x - _targetNextPos.x) * XMoveRatio, (_targetLastPos.y - _targetNextPos.y) * YMoveRatio, 0);
		_targetLastPos = _targetNextPos;
	}
}
