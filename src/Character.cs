/*
 * Keeps every enabled character in a shared static list that the camera steps through, and asks
 * the camera to focus on a character when it is clicked.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character : MonoBehaviour {

   
	public string name;
    public string student;
    public string description;

    public static List<Character> allCharacters = new List<Character>();

    public Transform target;

    public Sprite bgImage;

    private void OnEnable() {
        // List order follows enable order, which sets the order used by NextCharacter and
        // PrevCharacter.
        allCharacters.Add(this);
    }

    private void OnDisable() {
        allCharacters.Remove(this);
    }

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown() {
        CameraControl.instance.ToCharacter(this);
        Debug.Log("CLICKED ON " + name);
    }
}
