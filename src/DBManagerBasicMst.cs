/*
 * Uses the same pattern as the basic manager, with its own static flag: the first GameObject
 * survives scene loads and later copies are destroyed.
 */
using UnityEngine;

public class DBManagerBasicMst : MonoBehaviour {
	
    private static bool objCreated = false;
    void Awake() {
        if (!objCreated){
            DontDestroyOnLoad(gameObject);
            objCreated = true;
        }else{
            Destroy(gameObject);
        }
    }

    void Start () {
	}

    void Update () {
	
	}

    void OnApplicationQuit() {
				
	}
}
