/*
 * Shows startup popups held as children: Start activates each child whose P-plus-index key is
 * absent and whose name lacks error. A toggle sets or clears a key named after its popup's object.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuPopEngine : MonoBehaviour {
	void Start(){
		for (int i = 0; i < transform.childCount; i++) {
			if (!PlayerPrefs.HasKey ("P" + i.ToString ()) && !transform.GetChild (i).gameObject.name.Contains ("error")) {
				transform.GetChild (i).gameObject.SetActive (true);
			}
		}
	}
	public void DontShow(Toggle x)
	{
		if (x.isOn) {
			PlayerPrefs.SetInt (x.transform.parent.name,1);
		} else {
			PlayerPrefs.DeleteKey (x.transform.parent.name);
		}
	}
	public void CloseTab(int x)
	{
		transform.GetChild (x).gameObject.SetActive (false);
	}
	public void UpdateGame()
	{
		Application.OpenURL ("market://details?id=com.MileRix.BattleGame");
	}
}
