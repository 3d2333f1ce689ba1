/*
 * Opens the address in myURL when OpenUrls is called.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour {
	public string myURL;
	public void OpenUrls()
	{
		Application.OpenURL (myURL);
	}
}
