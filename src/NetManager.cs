/*
 * Returns one NetManager component on demand: it looks for an existing one in the scene first and
 * creates a new GameObject named NetManager if none is found.
 */
using UnityEngine;

public class NetManager : Photon.MonoBehaviour {

    private static NetManager s_Instance = null;
    public static NetManager instance {
    get{
        if(s_Instance == null) {
            s_Instance = FindObjectOfType(typeof (NetManager)) as NetManager;
        }
        
        // This point is reached only when the scene search also found nothing.
        if (s_Instance == null) {
            GameObject obj = new GameObject("NetManager");
            s_Instance = obj.AddComponent(typeof (NetManager)) as NetManager;
            Debug.Log("Could not locate an NetManager object.  NetManager was Generated Automaticly.");
        }
        
        return s_Instance;
        }
    
    }
    
    bool maxccu;

    bool joined;



    bool single = true;


}
