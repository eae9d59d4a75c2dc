/*
 * Carries objects along at Speed units per second by shifting their local position directly
 * instead of applying forces. A box reported by the messenger's box-collider enter event is stored
 * in goBox and moved in Update until the matching exit event clears it. The trigger and collision
 * callbacks move other overlapping objects themselves. While an object is carried, its rigidbody
 * is kept from sleeping, and it is set back to StartAwake when the object leaves. The hero is not
 * moved here; its controller receives the speed through OtherSpeed.
 */
using UnityEngine;

public class ConveyorObject : MonoBehaviour {

	/// <summary>
	/// The one box carried through the messenger events; a second enter event replaces it, and any
	/// exit event naming this conveyor clears it.
	/// </summary>
	GameObject goBox = null;
	public Vector2 Speed = Vector2.zero;
	void OnEnable() {
		Messenger.AddListener<GameObject, GameObject>(OnBoxColliderEnter, SystemEventType.EN_BOX_COLLIDER_ENTER);
		Messenger.AddListener<GameObject, GameObject>(OnBoxColliderExit, SystemEventType.EN_BOX_COLLIDER_EXIT);
	}

	void OnDisable() {
		Messenger.RemoveListener<GameObject, GameObject>(OnBoxColliderEnter, SystemEventType.EN_BOX_COLLIDER_ENTER);
		Messenger.RemoveListener<GameObject, GameObject>(OnBoxColliderExit, SystemEventType.EN_BOX_COLLIDER_EXIT);
	}

	void Update() {
		if(goBox != null) {
			Vector3 touchPos = goBox.transform.localPosition;
			// Displacement is Speed scaled by frame time: Speed (2,0) at 0.02 s per frame adds
			// 0.04 to x, and z is left unchanged.
			Vector2 distance = Speed*Time.deltaTime;
			goBox.transform.localPosition = new Vector3(touchPos.x + distance.x, touchPos.y + distance.y, touchPos.z);
		}
	}

	private void OnBoxColliderEnter(GameObject goSource, GameObject goTarget) {
		// Every conveyor receives every event, so matching is by GameObject name, and conveyors
		// that share a name all react.
		if(goTarget.name == transform.name) {
			Rigidbody2D rigbody = goSource.transform.GetComponent<Rigidbody2D>();
			if(rigbody != null) {
				// Keeping the body awake lets physics keep responding while its transform is moved
				// directly.
				rigbody.sleepMode = RigidbodySleepMode2D.NeverSleep;
			}
			goBox = goSource;
		}
	}

	private void OnBoxColliderExit(GameObject goSource, GameObject goTarget) {
		if(goTarget.name == transform.name) {
			Rigidbody2D rigbody = goSource.transform.GetComponent<Rigidbody2D>();
			if(rigbody != null) {
				rigbody.sleepMode = RigidbodySleepMode2D.StartAwake;
			}
			goBox = null;
		}
	}

	void OnTriggerStay2D(Collider2D collider) {
		if(collider.CompareTag("Hero")) {
			// The hero's controller applies this speed itself; OnTriggerExit2D resets it to zero.
			ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Speed;
		} else if(collider.gameObject.layer == LayerMask.NameToLayer("NatureCan") || collider.transform.CompareTag("Box")) {
			Rigidbody2D rigbody = collider.transform.GetComponent<Rigidbody2D>();
			if(rigbody != null) {
				rigbody.sleepMode = RigidbodySleepMode2D.NeverSleep;
			}
			Vector3 touchPos = collider.transform.localPosition;
			Vector2 distance = Speed*Time.deltaTime;
			collider.transform.localPosition = new Vector3(touchPos.x + distance.x, touchPos.y + distance.y, touchPos.z);
		}
	}

	void OnTriggerExit2D(Collider2D collider) {
		if(collider.CompareTag("Hero")) {
			ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;
		} else if(collider.gameObject.layer == LayerMask.NameToLayer("NatureCan") || collider.transform.CompareTag("Box")) {
			Rigidbody2D rigbody = collider.transform.GetComponent<Rigidbody2D>();
			if(rigbody != null) {
				rigbody.sleepMode = RigidbodySleepMode2D.StartAwake;
			}
		}
	}

	/// <summary>
	/// On solid contact only objects on the NatureCan layer are moved; tagged boxes are handled by
	/// the trigger callbacks.
	/// </summary>
	void OnCollisionStay2D(Collision2D collision) {
		if(collision.gameObject.layer == LayerMask.NameToLayer("NatureCan")) {
			Rigidbody2D rigbody = collision.transform.GetComponent<Rigidbody2D>();
			if(rigbody != null) {
				rigbody.sleepMode = RigidbodySleepMode2D.NeverSleep;
			}
			Vector3 touchPos = collision.transform.localPosition;
			Vector2 distance = Speed*Time.deltaTime;
			collision.transform.localPosition = new Vector3(touchPos.x + distance.x, touchPos.y + distance.y, touchPos.z);
		}
	}

	void OnCollisionExit2D(Collision2D collision) {
		if(collision.gameObject.layer == LayerMask.NameToLayer("NatureCan")) {
			Rigidbody2D rigbody = collision.transform.GetComponent<Rigidbody2D>();
			if(rigbody != null) {
				rigbody.sleepMode = RigidbodySleepMode2D.StartAwake;
			}
		}
	}

}
