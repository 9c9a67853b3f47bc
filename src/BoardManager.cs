using UnityEngine;

/// <summary>
/// Both lifecycle methods are empty, so this component adds no behaviour.
/// </summary>
public class BoardManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}



}
