using UnityEngine;
using System.Collections;

public class NetworkManager : Photon.MonoBehaviour
{

	GameManager gamemanager;

	public string version="1.0";
	public string networkState="connected";
	public string networkMode = "online";

    public bool offLineMode = false;//if false then is online mode are you connected to the photon server


	bool connected;
	int pingTime;
	int pingSum = 0;
	int pingCount = 0;
	float pingFrequency = 2;
	public int pingAverage = 0;


	public float time_shipCruisers=20; //the time in seconds to update the shipCruisers on either the master or the client

	GameObject[] network_shipCruisers;

	/// <summary>
	/// After each wait this restarts itself by name, so it repeats every time_shipCruisers seconds
	/// until it is stopped by that name.
	/// </summary>
	IEnumerator sync_network_shipCruiser() {

		yield return new WaitForSeconds(time_shipCruisers);

        print("INUMERATOR sync_network_shipCruiser");

        foreach (GameObject go in network_shipCruisers) {

        }

        StartCoroutine("sync_network_shipCruiser");

	}
}
