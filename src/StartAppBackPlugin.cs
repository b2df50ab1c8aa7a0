using UnityEngine;
using StartApp;


public class StartAppBackPlugin : MonoBehaviour {

	public StartAppBackPlugin(){
		
	}
	
	void Start(){
		StartAppWrapper.loadAd();
	}
	
	// Update is called once per frame
	void Update () {	
		//Handle back button press
		if (Input.GetKeyUp (KeyCode.Escape)){
			// Quits only when the ad SDK has not handled the back press itself.
			if (!StartAppWrapper.onBackPressed (this.gameObject.name)){
				exit();									
			}
		}
	}

	void exit() {
		Application.Quit();
	}

}
