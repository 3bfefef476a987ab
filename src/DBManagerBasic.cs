/*
 * A static flag keeps the first instance's GameObject alive across scene loads, and Awake destroys
 * every later copy.
 */
using UnityEngine;
using SimpleSQL;

public class DBManagerBasic : MonoBehaviour {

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
