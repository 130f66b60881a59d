/*
 * Holds session settings that outlive scene loads: the game mode, Photon room and player names, a
 * version string and a platform label. On Start it keeps its GameObject across loads, picks a
 * random name for a new room and records the running platform.
 */
using UnityEngine;
using System.Collections.Generic; // for SEEK and dictionary
using ExitGames.Client.Photon;

public class StaticVars : MonoBehaviour {
	public bool dbugMessage = false;
	public string gameMode = "SinglePlayer";  // "joining game";
	public string PhotonRoomName = string.Empty;  // no name exists
	public string roomNameCreateNew = "new game...";
	public string playerNickName = "mickey";
	public string gameVersion = "1.1";  // check and throw error if different than this number
	public string PLATFORM = "editor";
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(transform.gameObject);  
		
		
		
		roomNameCreateNew = RandRoomName();
		
		// Only the Windows player, Android and the Windows editor are mapped; any other platform
		// keeps the value already in PLATFORM, which is editor by default.
		switch (Application.platform) {
		case RuntimePlatform.WindowsPlayer:
			PLATFORM = "windows";
			break;
		case RuntimePlatform.Android:
			PLATFORM = "android";
			break;
		case RuntimePlatform.WindowsEditor:
			PLATFORM = "editor";
			break;
	} 
	}
	
	
	// randRoomName() - Creates a random room name from two lists of words which will get attached
	
	public string RandRoomName()
	{
		// A name pairs one of 24 place words with one of 21 water words, giving 504 possible
		// names; for example adjChoice[13] with nounChoice[5] gives Black Bay.
		string[] adjChoice = new string[24];
		string[] nounChoice = new string[21];
		
		adjChoice[0] = "Kronotsky";
		adjChoice[1] = "Polevskoy";
		adjChoice[2] = "Vasilev";
		adjChoice[3] = "Western";
		adjChoice[4] = "Laptev";
		adjChoice[5] = "Golovin";
		adjChoice[6] = "Norilsk";
		adjChoice[7] = "North";
		adjChoice[8] = "Tumanskaya";
		adjChoice[9] = "East";
		adjChoice[10] = "West";
		adjChoice[11] = "Karamazov";
		adjChoice[12] = "Manchurian";
		adjChoice[13] = "Black";
		adjChoice[14] = "Sakhalin";
		adjChoice[15] = "Keta";
		adjChoice[16] = "Siberian";
		adjChoice[17] = "Russian";
		adjChoice[18] = "Okhotsk";
		adjChoice[19] = "Pacific";
		adjChoice[20] = "Rocky";
		adjChoice[21] = "Ulyanovsk";
		adjChoice[22] = "Dobryanka";
		adjChoice[23] = "Igarka";
		
	
		nounChoice[0] = "Fathoms";
		nounChoice[1] = "Divide";
		nounChoice[2] = "Reach";
		nounChoice[3] = "Deep";
		nounChoice[4] = "Basin";
		nounChoice[5] = "Bay";
		nounChoice[6] = "Channel";
		nounChoice[7] = "Fjord";
		nounChoice[8] = "Gulf";
		nounChoice[9] = "Harbor";
		nounChoice[10] = "Inlet ";
		nounChoice[11] = "Ocean";
		nounChoice[12] = "Run";
		nounChoice[13] = "Sea";
		nounChoice[14] = "Sound";
		nounChoice[15] = "Strait";
		nounChoice[16] = "Tide";
		nounChoice[17] = "Passage";
		nounChoice[18] = "Range";
		nounChoice[19] = "Trench";
		nounChoice[20] = "Waters";
	

		// The integer Random.Range leaves out its upper bound, so using each array's Length keeps
		// the indices within 0 to 23 and 0 to 20.
		return adjChoice[Random.Range(0,adjChoice.Length)] + " " + nounChoice[Random.Range(0,nounChoice.Length)];
		}
}
