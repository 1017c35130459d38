using UnityEngine;

public class getself : MonoBehaviour {
/// <summary>
/// The object to destroy when this collider is hit, used by badanhandler.
/// </summary>
public GameObject self;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
