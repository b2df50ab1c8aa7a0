/*
 * Wraps Facebook SDK calls for sharing: it initializes the SDK when the object wakes, then either
 * posts the store link to the feed or captures the screen and uploads it as a photo. Each share
 * method first checks the login. When not logged in, it starts a login whose callback calls the
 * same share method again on success. Errors from login or posting are only logged. Game time
 * pauses while the SDK reports the Unity view as hidden.
 */
using UnityEngine;
using System.Collections;
using Facebook;

public class FacebookManager : MonoBehaviour {

	void Awake() {
		FB.Init (OnInitSuccess, OnHideUnity);
	}

	void OnInitSuccess() {
		Debug.Log("FB init done.");
		
		if (FB.IsLoggedIn) {
			Debug.Log ("FB Logged In.");
		}
	}
	
	void OnHideUnity(bool isShown) {
		// When isShown is false, timeScale is set to 0, which freezes time-scaled updates until
		// the view is shown again.
		Time.timeScale = isShown ? 1 : 0;
	}

	
	public void FBPostGooglePlayLink(){
		
		if (!FB.IsLoggedIn) {
			// Asks for the email and publish_actions permissions, and the login callback calls
			// this method again.
			FB.Login ("email, publish_actions", cbLoginAndFeed);
			return;
		}

		string link = Constant.MARKET_LINK_HTTP;
		FacebookDelegate cbFeedLink = cbPostAppLinkOnFeed;
		FB.Feed (string.Empty, link, string.Empty, "FreeCell Cardgame", 
		         string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,null,cbFeedLink);
	}
	
	void cbLoginAndFeed (FBResult result)
	{
		if (result.Error != null) {
			Debug.Log ("Error while login to facebook." + result.Error);
			return;
		}
		Debug.Log ("Login successful, recall feed link app");
		FBPostGooglePlayLink();
	}

	void cbPostAppLinkOnFeed (FBResult result)
	{
		if (result.Error != null) {
			Debug.Log ("Error while post link app to facebook." + result.Error);
			return;
		}
		Debug.Log ("Post link app to facebook successful");
	}
	
	
	/*
	 * Post Screenshot
	 */

	public void FBTakeScreenshotShare(){
		
		if (!FB.IsLoggedIn) {
			FB.Login ("email, publish_actions", cbLoginAndTakeScreenshot);
			return;
		}
		StartCoroutine("ieTakeScreenshotAndShare");
	}

	void cbLoginAndTakeScreenshot (FBResult result) {
		if (result.Error != null) {
			Debug.Log ("Error while login to facebook."+result.Error);
			return;
		}
		Debug.Log("Login successful, recall take screenshot function");
		FBTakeScreenshotShare();
	}

	IEnumerator ieTakeScreenshotAndShare(){

		// Waiting for the end of the frame lets the frame finish rendering before its pixels are
		// read.
		yield return new WaitForEndOfFrame();
		
		var width = Screen.width;
		var height = Screen.height;
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		// Copies the whole screen into the texture, starting at its origin.
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		byte[] screenshot = tex.EncodeToPNG();
		// Only the PNG bytes are needed after encoding, so the texture is destroyed.
		Destroy(tex);
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "barcrawling.png");
		wwwForm.AddField("name", "Just play. Have fun. Enjoy the game !");

		// Posts the form to me/photos, with the image under "image" and the caption under "name".
		FB.API ("me/photos",Facebook.HttpMethod.POST, cbPostPhoto, wwwForm); 
	}

	void cbPostPhoto (FBResult result)
	{
		if (result.Error != null) {
			Debug.Log ("Error while post photo to facebook."+result.Error);
			return;
		}
		Debug.Log("Post photo to facebook successful");
	}
}
