using UnityEngine;

public class DialogCloser : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Hides rather than destroys the dialog, so it can be shown again later.
	/// </summary>
	public void CloseMe(){
		gameObject.SetActive(false);
	}
}
