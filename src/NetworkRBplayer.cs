using UnityEngine;

/// <summary>
/// On every player sub. This client's sub is named "localPlayer" and the others "player" plus
/// their owner's ID, which is how the other scripts find them. The local sub salvages what it
/// stays next to.
/// </summary>
public class NetworkRBplayer : Photon.MonoBehaviour
{
	public string state = "active";		// "active" while alive, "dead" once deactivated
	public float fireTime = 20f;		// how long a hit keeps burning on the sub, secs

	private bool salvaging = false;

	// named in Awake so the other scripts on the sub see the name in their Start
	void Awake()
	{
		setName();
	}

	void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		setName();
	}

	void setName()
	{
		if (photonView.isMine) {
			gameObject.name = "localPlayer";
		} else {
			gameObject.name = "player" + photonView.ownerId;
		}
	}

	/// <summary>
	/// isLocal means contactPoint is in the sub's own space; otherwise it is a world position.
	/// </summary>
	public void setFire(Vector3 contactPoint, bool isLocal)
	{
		if (state != "active") return;

		Vector3 pos = contactPoint;
		if (isLocal) pos = transform.TransformPoint(contactPoint);
		ExplosionMan.instance.makeFire("shipFireMedium", fireTime, gameObject, pos);
	}

	/// <summary>
	/// The sub is sunk: ships stop aiming at it and it is hidden.
	/// </summary>
	public void deactivate()
	{
		state = "dead";
		if (salvaging) stopSalvage();
		gameObject.SetActive(false);
	}

	//-------------------------------------------- salvage (local sub only)
	void OnTriggerEnter(Collider other)
	{
		checkSalvage(other);
	}

	void OnTriggerStay(Collider other)
	{
		checkSalvage(other);
	}

	void OnTriggerExit(Collider other)
	{
		if (!photonView.isMine || !salvaging) return;
		if (findSalvage(other) != null) stopSalvage();
	}

	void checkSalvage(Collider other)
	{
		if (!photonView.isMine || state != "active") return;

		salvage s = findSalvage(other);
		if (s == null || !s.salvagable) return;

		s.salvageStuff();
		SoundManager.instance.playSoundEffects("salvaging", 1f, 0f);
		salvaging = true;
	}

	void stopSalvage()
	{
		salvaging = false;
		PlayerManager.instance.hideHudSalvaging();
		SoundManager.instance.stopSoundEffects("salvaging");
	}

	// the salvage may sit on the trigger's object or on one of its parents
	salvage findSalvage(Collider other)
	{
		Transform t = other.transform;
		while (t != null) {
			salvage s = t.GetComponent<salvage>();
			if (s != null) return s;
			t = t.parent;
		}
		return null;
	}
}
