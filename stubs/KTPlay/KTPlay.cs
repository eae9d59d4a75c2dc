// Stand-in for the KTPlay community SDK: its client reports itself available, but there is no community server
// here, so showing the community or sharing to it only writes to the log, and a login is refused through the
// callback the game hands in.
public class KTError
{
	public string description;

	public KTError(string description)
	{
		this.description = description;
	}
}

public class KTUser
{
	public string nickname;
	public int gender;
}

public class KTPlay
{
	public delegate void KTPlayDelegate();
	public delegate void KTPlayAvailabilityChangedDelegate(bool isEnabled);
	public delegate void KTPlayActivityStatusDelegate(bool hasNewActivity);

	public static void SetAvailabilityChangedDelegate(KTPlayAvailabilityChangedDelegate callback)
	{
		if (callback != null)
			callback(true);
	}

	public static void SetActivityStatusChangedDelegate(KTPlayActivityStatusDelegate callback) { }
	public static void SetSoundStartDelegate(KTPlayDelegate callback) { }
	public static void SetSoundStopDelegate(KTPlayDelegate callback) { }
	public static void Show()
	{
		UnityEngine.Debug.Log("[KTPlay] Show: no community server here");
	}
	public static void ShareImageToKT(string imagePath, string title, string description)
	{
		UnityEngine.Debug.Log("[KTPlay] ShareImageToKT(" + imagePath + ", " + title + ", " + description + "): no community server here");
	}
}

public class KTAccountManager
{
	public delegate void KTShowLoginViewDelegate(KTUser user, KTError error);
	public delegate void KTLoginWithGameUserDelegate(KTUser user, KTError error);
	public delegate void KTUpdateProfileDelegate(bool success, KTUser user, KTError error);

	public static void ShowLoginView(bool closeable, KTShowLoginViewDelegate callback)
	{
		if (callback != null)
			callback(null, new KTError("KTPlay is not available"));
	}

	public static void LoginWithGameUser(string gameUserId, KTLoginWithGameUserDelegate callback)
	{
		if (callback != null)
			callback(null, new KTError("KTPlay is not available"));
	}

	public static void UpdateProfile(string nickname, string avatarPath, int gender, KTUpdateProfileDelegate callback)
	{
		if (callback != null)
			callback(false, null, new KTError("KTPlay is not available"));
	}

	public static bool isLoggedIn()
	{
		return false;
	}

	public static void Logout() { }
}
