/*
 * Walks through this scene's drop-out config in order. Each physics step, when this object's x is
 * near the next goods entry, it creates that drop item at this object's x and y and tweens it to
 * the entry's y plus GameControl's v3Delta, then moves on to the next entry. The index restarts at
 * 0 on each enable.
 */
using UnityEngine;
using DG.Tweening;

public class DropOutController : MonoBehaviour {


	DropOutConfig _config;

	//节点索引
	int _nIndex;

	public int SceneID = 104;

	float _fErrorRange = 5.0f;

	void OnEnable()		//在每次打开场景后执行
	{
		_config = ISingleton<DropOutConfigMgr>.Instance().GetDropOutConfig(SceneID);
		_nIndex = 0;
	}
	
	void FixedUpdate () {
		if(_config == null || _nIndex >= _config.GoodsList.Count)
		{
			return;
		}
		
		//移动
		if(InPointRange(transform.position))
		{
			GoodsObject go = ISingleton<GameControl>.Instance().CreateDropOut(_nIndex);
			go.Obj.transform.position = new Vector3(transform.position.x , transform.position.y , go.Obj.transform.position.z);

			go.Obj.transform.DOMoveY(_config.GoodsList[_nIndex].Position.y + ISingleton<GameControl>.Instance().v3Delta.y, 1.0f).SetLoops(0).SetEase(Ease.OutBack);


			_nIndex++;
		}
	}

	//是否在区域范围
	bool InPointRange(Vector3 v3Pos)
	{
		if(_nIndex >= _config.GoodsList.Count || _nIndex < 0)
		{
			return false;
		}
		
		
		//当前节点区域
		Vector3 v3Point = _config.GoodsList[_nIndex].Position + ISingleton<GameControl>.Instance().v3Delta;
		//坐标在区域范围
		if(v3Pos.x > v3Point.x - _fErrorRange && v3Pos.x < v3Point.x + _fErrorRange)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	

}
