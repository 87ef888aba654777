/*
 * Logs each message to the Unity console and, once an instance has woken, also appends it as a new
 * line to that instance's on-screen Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugManager : MonoBehaviour {

    public static DebugManager instance;
    public Text debugText;

    void Awake()
    {
        instance = this;
    }

    void Start ()
    {
	
	}
	
	void Update ()
    {
	}

    public static void Log(string str)
    {
        Debug.Log(str);
        if (instance != null) instance.debugText.text += str + "\n";
    }
}
