/*
 * Registers a console "quit" command that closes the app, or returns an explanatory message in the
 * editor or a web-player build.
 */
using UnityEngine;

public class GConsoleQuit : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GConsole.AddCommand("quit", "Quits the application.", QuitApplication);
		
	}
	
	private string QuitApplication(string param){
		if (Application.isWebPlayer || Application.isEditor) {
			return "You can't quit in a webplayer build, just close this window!";
		}
		
		Application.Quit();
		
		return null;
	}
}
