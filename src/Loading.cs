using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {
	public string[] tips;
	public Text tip;

	// Use this for initialization
	void Start () {
		// Random.Range with int arguments excludes the upper bound, so any tip can appear; an
		// empty array throws.
		tip.text=tips[Random.Range(0,tips.Length)];
		// The scene to load is the build index saved under "LoadLevel", defaulting to 0 when
		// unset.
		SceneManager.LoadScene(PlayerPrefs.GetInt("LoadLevel"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
