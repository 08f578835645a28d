using UnityEngine;

/// <summary>
/// Has no behaviour, because both lifecycle methods are empty.
/// </summary>
public class ReparentLive2D : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}
}
