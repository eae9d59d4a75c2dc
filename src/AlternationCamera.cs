/*
 * Listens for boss-lock and boss-release events while enabled. On a lock whose x matches the
 * target's x, it sends the organ on/off event for each DoorId with KeyId, enables the boss and
 * moves the camera to this object. On release it sends the same door events again and returns the
 * camera to the hero.
 */
using UnityEngine;

//机关觉醒后切换镜头
public class AlternationCamera : MonoBehaviour {
	public Transform target;
	public int[] DoorId;
	public int KeyId;
	void OnEnable()
	{
		Messenger.AddListener<Vector2>(OnModifyCamera, SystemEventType.EN_ON_BOSS_LOCK);
		Messenger.AddListener(ResetCamera, SystemEventType.EN_ON_BOSS_RELEASE);
	}

	void OnDisable()
	{
		Messenger.RemoveListener<Vector2>(OnModifyCamera, SystemEventType.EN_ON_BOSS_LOCK);
		Messenger.RemoveListener(ResetCamera, SystemEventType.EN_ON_BOSS_RELEASE);
	}

	//交换镜头
	void OnModifyCamera(Vector2 pos){
		if(target == null)
		{
			return;
		}

		// Equals compares the floats exactly, so a lock position that differs from the target's x
		// by any amount is ignored.
		if(pos.x.Equals(target.position.x)){
			if(DoorId != null)
			{
				//开启所有机关门
				for(int i = 0 ; i < DoorId.Length ; i++)
				{
					Messenger.Broadcast<int,int>(SystemEventType.EN_ON_OR_OFF_ORGAN,DoorId[i] , KeyId);
				}
			}

			//让BossObject开始工作
			Messenger.Broadcast(SystemEventType.EN_ON_BOSS_ENABLE);

			ISingleton<GameDataManager>.Instance().CameraControl.ResetCameraPos(transform.position);
		}
	}

	void ResetCamera(){
		if(DoorId != null)
		{
			//关闭所有机关门
			for(int i = 0 ; i < DoorId.Length ; i++)
			{
				Messenger.Broadcast<int,int>(SystemEventType.EN_ON_OR_OFF_ORGAN,DoorId[i] , KeyId);
			}
		}

		ISingleton<GameDataManager>.Instance().CameraControl.ResetCameraPos(ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position , true);
	}
}
