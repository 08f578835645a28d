/*
 * Draws one button for each registered debug function and runs that function when its button is
 * clicked.
 */
using UnityEngine;

public class DebugFunctionsGUI : MonoBehaviour {

	void Start () {

	}

	void Update () {
	}


	void OnGUI()
	{
		int i = 10;

		foreach(var debugFunction in DebugFunctions.Functions) {
			if(GUI.Button (new Rect (i,50, 100, 50), debugFunction.identifier)) {
				debugFunction.function.Invoke ();
			}
			// Buttons are 100 wide with a 20 gap, so the third starts at x 250.
			i += 120;
		}
	}
}
