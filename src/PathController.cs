/*
 * Moves this object along a configured list of points for SceneID and PathID. Awake loads the
 * list, and each enable snaps to the first point and starts moving. Each physics step either
 * advances to the next point when within 5 units of the current one, or steps by the stored unit
 * direction times fSpeed. Movement stops after the last point, and PauseMove and StartMove gate it
 * from outside.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathController : MonoBehaviour {

	//当前行走到的路径节点
	int _nCurrPathIndex;
	//开始路径移动
	bool _bStartMove;

	public int SceneID = 104;
	public int PathID = 1;
	public float fSpeed = 1.0f;
	float _fErrorRange = 5.0f;
	//方向
	Vector2 _v2Delta = Vector2.zero;
	//节点列表
	List<PathItemInfo> _pathItemInfoList = new List<PathItemInfo>();

	void Awake()
	{
		_pathItemInfoList = ISingleton<PathConfigMgr>.Instance().GetPathItemInfoListByID(SceneID, PathID);
	}

	void OnEnable()		//在每次打开场景后执行
	{
		if(_pathItemInfoList == null || _pathItemInfoList.Count == 0)
		{
			return;
		}
		//初始化
		_nCurrPathIndex = 0;
		transform.localPosition = new Vector3(_pathItemInfoList[0].px , _pathItemInfoList[0].py, _pathItemInfoList[0].pz);
		//启动移动
		StartMove();
	}

	void FixedUpdate () {
		//移动
		if(_bStartMove)
			Move();
	}

	//启动移动
	public void StartMove()
	{
		_bStartMove = true;
	}

	public void PauseMove()
	{
		_bStartMove = false;
	}

	/// <summary>
	/// 下一个节点移动
	/// </summary>
	void Move()
	{
		// Past the last point the move flag is cleared, so only a later StartMove or re-enable
		// restarts the check.
		if(_nCurrPathIndex >= _pathItemInfoList.Count)
		{
			_bStartMove = false;
			return;
		}
		//当前节点区域
		if(InPointRange(transform.localPosition))
		{
			//下一个节点索引
			_nCurrPathIndex++;
			//下一个节点方向
			_v2Delta = CalculateDelta();
		}
		else
		{
			// Steps are per physics tick and not scaled by time, so the speed is fSpeed units per
			// FixedUpdate.
			transform.localPosition += new Vector3(_v2Delta.x * fSpeed , _v2Delta.y * fSpeed , 0f);
		}
	}

	/// <summary>
	/// 是否在区域范围
	/// </summary>
	/// <returns><c>true</c>, if in point range, <c>false</c> otherwise.</returns>
	/// <param name="v3Pos">V3.</param>
	bool InPointRange(Vector3 v3Pos)
	{
		if(_nCurrPathIndex >= _pathItemInfoList.Count || _nCurrPathIndex < 0)
		{
			return false;
		}

		//获得当前节点
		Vector3 v3Point = new Vector3(_pathItemInfoList[_nCurrPathIndex].px , _pathItemInfoList[_nCurrPathIndex].py , _pathItemInfoList[_nCurrPathIndex].pz);
		//坐标在区域范围
		if(v3Pos.x > v3Point.x - _fErrorRange && v3Pos.x < v3Point.x + _fErrorRange
			&& v3Pos.y > v3Point.y - _fErrorRange && v3Pos.y < v3Point.y + _fErrorRange)
			return true;
		else
			return false;
	}

	//计算下一个节点方向
	Vector2 CalculateDelta()
	{
		if(_nCurrPathIndex > 0 && _nCurrPathIndex < _pathItemInfoList.Count)
		{
			// The direction is the unit vector from the point just reached to the next one. For
			// example, points (0,0) then (30,40) give (0.6,0.8), so with fSpeed 1 the object moves
			// 0.6 across and 0.8 up each step.
			Vector2 v2 = new Vector2(_pathItemInfoList[_nCurrPathIndex].px - _pathItemInfoList[_nCurrPathIndex - 1].px , 
			                         _pathItemInfoList[_nCurrPathIndex].py - _pathItemInfoList[_nCurrPathIndex - 1].py);
			v2.Normalize();
			return v2;
		}
		else
		{
			return Vector2.zero;
		}
	}

}
