using UnityEngine;

//隧道
public class TunnelObject : MonoBehaviour {

	Transform headEffect;   			// Reference to the headEffect shown on Line
	LineRenderer line;					// Reference to the LineRenderer


	Transform tailEffect;				// Reference to the tailEffect shown on Line

	BoxCollider2D collider;				// Reference to the laser collider

	public LayerMask PlatformMask = 25088;	// A mask determining what layers the laser hits

	public float laserLenth = 500;		// How far the laser can extend

	bool _bOpenLaser;

	void OnEnable()
	{
		//通过name赋值
		line = transform.FindChild("LaserEffect").GetComponent<LineRenderer>();
		headEffect = transform.FindChild("HeadEffect");
		tailEffect = transform.FindChild("TailEffect");

		collider = line.transform.GetComponent<BoxCollider2D>();
		

		Messenger.AddListener(LaserOn, SystemEventType.EN_WITCH_LASER_ON);
		Messenger.AddListener(LaserOff, SystemEventType.EN_WITCH_LASER_OFF);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener(LaserOn, SystemEventType.EN_WITCH_LASER_ON);
		Messenger.RemoveListener(LaserOff, SystemEventType.EN_WITCH_LASER_OFF);
	}

	void Update()		// Update is called once per frame
	{
		if(_bOpenLaser)
			LaserTurned();
	}

	public void LaserTurned()
	{
		float offset = 50;

		//设置机关原点位置
		RaycastHit2D hit = UtilityFunction.PhysicsRayCast(transform.position + new Vector3(0, offset, 0), Vector2.up,  laserLenth, PlatformMask, true, Color.red);			// Create a raycast hit

		if(line != null && tailEffect != null)
		{
			if(hit.distance > 0)
			{
				line.SetPosition(0, new Vector3(0, 0f, -200));
				line.SetPosition(1, new Vector3(0, hit.distance + offset, -200));
				tailEffect.position = new Vector2(transform.position.x, transform.position.y + offset + hit.distance);		// Set the position of the tailEffect to the point the laser hit
				
				tailEffect.gameObject.SetActive(true);
				
				if(hit.collider.tag == "Hero")
				{
					Messenger.Broadcast(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(hit.collider.gameObject));
				}
				else if(hit.collider.name == "WitchCrystalObject")
				{
					Messenger.Broadcast<int , GameObject >(SystemEventType.EN_WITCH_CRYSTAL_HIT , 1 , hit.collider.gameObject);
				}
			}else
			{
				line.SetPosition(0, new Vector3(0, 0f, -200));
				line.SetPosition(1, new Vector3(0, laserLenth + offset, -200));
				tailEffect.gameObject.SetActive(false);
			}
		}
	}

	public void LaserOn()
	{
		_bOpenLaser = true;
	}

	public void LaserOff()
	{
		_bOpenLaser = false;
		tailEffect.gameObject.SetActive(false);
		line.SetPosition(0, new Vector3(0, 0f, -200));
		line.SetPosition(1, new Vector3(0, 0, -200));
	}
}
