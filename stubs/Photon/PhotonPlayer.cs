// Stand-in for PUN's PhotonPlayer: a player in the room (ID, name, custom properties).
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// A player with an ID (-1 until set), a name and custom properties; Find looks up playerList by
/// ID, else null.
/// </summary>
public class PhotonPlayer
{
	internal readonly bool isLocal;

	internal PhotonPlayer(bool isLocal, string name)
	{
		this.isLocal = isLocal;
		this.name = name;
		ID = -1;
		customProperties = new Hashtable();
	}

	public int ID { get; internal set; }
	public string name { get; private set; }
	public Hashtable customProperties { get; private set; }

	public static PhotonPlayer Find(int ID)
	{
		foreach (PhotonPlayer p in PhotonNetwork.playerList) if (p.ID == ID) return p;
		return null;
	}

	public override string ToString() { return "#" + ID.ToString("00") + " '" + name + "'"; }
}
