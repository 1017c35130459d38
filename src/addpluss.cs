using UnityEngine;

/// <summary>
/// Holds a GameObject reference set in the Inspector; the class has no behaviour of its own.
/// </summary>
public class addpluss : MonoBehaviour {
	public GameObject self;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	

}
