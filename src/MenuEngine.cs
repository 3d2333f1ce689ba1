/*
 * Drives the main menu. On start it writes first-run defaults and a quality cap based on memory to
 * PlayerPrefs, restores the saved quality and sensitivity into their sliders, shows the stored
 * character, nickname and SP balance, and schedules an interstitial check. UI buttons call the
 * public methods, which share the Layers panels, the animated Lines and Texts, and the Matching
 * flag. OpenLines and CloseLines set staggered counters that Update then eases toward full or
 * empty, and they swap which camera child of CamSelector is active. StartMatch and CancelMatch
 * toggle matchmaking through the WorkerMenu component on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuEngine : MonoBehaviour {

	/// <summary>
	/// The fill of each image follows the LineCounters entry with the same index, so LineCounters
	/// needs at least as many entries as Lines.
	/// </summary>
	public Image[] Lines;
	public Text[] Texts;
	public float[] LineCounters;
	public bool OpenImages;
	public Transform CamSelector;
	/// <summary>
	/// True while a match search runs; StartMatch uses it to turn a second press into a cancel, and
	/// Update counts TryTime down only while it is set.
	/// </summary>
	bool Matching;
	public Transform[] Layers;
	public Transform Chars;
	public GameObject NameField;
	public InputField NamePicker;
	public Text ErrorText;
	float Value;
	public Slider QualitySlider;
	public Text QualityInfo, GraphInfo;
	public Slider SensSlider;
	public Text SensText;
	public GameObject MatchBackGround;
	public float TryTime;
	public Text TryTimer;
	void Start () {
		// -1 keeps the screen from dimming, and the app keeps running when it loses focus.
		Screen.sleepTimeout = -1;
		Application.runInBackground = true;
		// Gender is written only here, so its absence marks a first run; the cap and level this
		// block sets are overwritten by the NewQ block below whenever NewQ is also missing.
		if(!PlayerPrefs.HasKey("Gender"))
		{
			PlayerPrefs.SetFloat ("Sens", 1.0f);
			PlayerPrefs.SetInt ("Gender", 0);
			PlayerPrefs.SetInt ("char0", 1);
			PlayerPrefs.SetInt ("rpdepot", 0);
			// System plus graphics memory in megabytes; for example 2048 + 512 = 2560 falls in the
			// under-3000 branch, giving cap 1 and level 0.
			Value = SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize;
			if(Value < 2000)
			{
				PlayerPrefs.SetInt ("QualityLimit", 0);

				QualitySettings.SetQualityLevel (0);
				PlayerPrefs.SetInt ("Quality", 0);
				GraphInfo.text = "Graphic : Fastest";
			}
			else if(Value < 3000)
			{
				PlayerPrefs.SetInt ("QualityLimit", 1);
				QualitySettings.SetQualityLevel (0);
				PlayerPrefs.SetInt ("Quality", 0);
				GraphInfo.text = "Graphic : Low";
			}
			else if(Value < 4000)
			{
				PlayerPrefs.SetInt ("QualityLimit", 2);
				QualitySettings.SetQualityLevel (1);
				PlayerPrefs.SetInt ("Quality", 1);
				GraphInfo.text = "Graphic : Medium";
			}
			else if(Value < 5000)
			{
				PlayerPrefs.SetInt ("QualityLimit", 3);
				QualitySettings.SetQualityLevel (2);
				PlayerPrefs.SetInt ("Quality", 2);
				GraphInfo.text = "Graphic : High";
			}
			else
			{
				PlayerPrefs.SetInt ("QualityLimit", 4);
				QualitySettings.SetQualityLevel (3);
				PlayerPrefs.SetInt ("Quality", 3);
				GraphInfo.text = "Graphic : Fantastic";
			}
		}
		// Runs once with lower thresholds than the block above, then sets NewQ so later starts
		// only reapply the saved level; the same 2560 gives cap 3 and level 2 here.
		if (!PlayerPrefs.HasKey ("NewQ")) {
			Value = SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize;
			if(Value < 1000)
			{
				PlayerPrefs.SetInt ("QualityLimit", 0);

				QualitySettings.SetQualityLevel (0);
				PlayerPrefs.SetInt ("Quality", 0);
				GraphInfo.text = "Graphic : Fastest";
			}
			else if(Value < 1500)
			{
				PlayerPrefs.SetInt ("QualityLimit", 1);
				QualitySettings.SetQualityLevel (0);
				PlayerPrefs.SetInt ("Quality", 0);
				GraphInfo.text = "Graphic : Low";
			}
			else if(Value < 2000)
			{
				PlayerPrefs.SetInt ("QualityLimit", 2);
				QualitySettings.SetQualityLevel (1);
				PlayerPrefs.SetInt ("Quality", 1);
				GraphInfo.text = "Graphic : Medium";
			}
			else if(Value < 3000)
			{
				PlayerPrefs.SetInt ("QualityLimit", 3);
				QualitySettings.SetQualityLevel (2);
				PlayerPrefs.SetInt ("Quality", 2);
				GraphInfo.text = "Graphic : High";
			}
			else
			{
				PlayerPrefs.SetInt ("QualityLimit", 4);
				QualitySettings.SetQualityLevel (3);
				PlayerPrefs.SetInt ("Quality", 3);
				GraphInfo.text = "Graphic : Fantastic";
			}
			PlayerPrefs.SetInt ("NewQ", 1);
		} else {
			
			QualitySettings.SetQualityLevel (PlayerPrefs.GetInt ("Quality"));
		}
		// Sensitivity is shown as the stored factor times 50, floored, so the default 1.0 reads 50
		// and 0.37 reads 18.
		SensSlider.value = PlayerPrefs.GetFloat ("Sens");
		SensText.text = Mathf.FloorToInt(PlayerPrefs.GetFloat ("Sens")*50).ToString ();
		// The label is rebuilt from the level actually in effect, replacing any label written in
		// the branches above.
		QualitySlider.value = QualitySettings.GetQualityLevel ();
		if(QualitySlider.value==0)
		{
			GraphInfo.text="Graphic : Fastest";
		}
		if(QualitySlider.value==1)
		{
			GraphInfo.text="Graphic : Low";
		}
		if(QualitySlider.value==2)
		{
			GraphInfo.text="Graphic : Medium";
		}
		if(QualitySlider.value==3)
		{
			GraphInfo.text="Graphic : High";
		}
		if(QualitySlider.value==4)
		{
			GraphInfo.text="Graphic : Fantastic";
		}
		// Gender is the index of the child of Chars that is shown, so Chars needs a child for each
		// stored value.
		Chars.GetChild (PlayerPrefs.GetInt("Gender")).gameObject.SetActive (true);
		NameMoneyTexter ();
		RekCheck ();
	}
	public void RekCheck()
	{
		StartCoroutine (rekThing ());

	}
	/// <summary>
	/// rekCount starts at -1, rises by one on each call and is reset to -1 once it reaches 1, so
	/// the ad is considered on every second call: -1 to 0 skips, 0 to 1 shows and resets. An ADS
	/// value of 2 skips the ad but still resets the count.
	/// </summary>
	IEnumerator rekThing()
	{
		yield return new WaitForSeconds (3.0f);
		if (!PlayerPrefs.HasKey ("rekCount")) {
			PlayerPrefs.SetInt ("rekCount", -1);
		}
		PlayerPrefs.SetInt ("rekCount", PlayerPrefs.GetInt ("rekCount") + 1);
		if (PlayerPrefs.GetInt ("rekCount") >= 1) {
			if (PlayerPrefs.GetInt ("ADS") != 2) {
				GetComponent<ReklamInterstitial> ().Show ();

			}
			PlayerPrefs.SetInt ("rekCount", -1);
		}
	}
	/// <summary>
	/// Only previews the slider choice in the label and warns when it exceeds the stored cap; the
	/// level itself is changed only by ApplyQuality.
	/// </summary>
	public void ChangeQuality()
	{
		int qual = Mathf.FloorToInt (QualitySlider.value);
		if (PlayerPrefs.GetInt ("QualityLimit") < qual) {
			QualityInfo.text = "Your device does not support this quality level.";
			QualityInfo.color = Color.red;
		} else if (QualityInfo.color == Color.red) {
			QualityInfo.text = string.Empty;
			QualityInfo.color = Color.white;
		}
		if(qual==0)
		{
			GraphInfo.text="Graphic : Fastest";
		}
		if(qual==1)
		{
			GraphInfo.text="Graphic : Low";
		}
		if(qual==2)
		{
			GraphInfo.text="Graphic : Medium";
		}
		if(qual==3)
		{
			GraphInfo.text="Graphic : High";
		}
		if(qual==4)
		{
			GraphInfo.text="Graphic : Fantastic";
		}
	}
	/// <summary>
	/// Clears the note after four seconds unless ChangeQuality has since replaced it with the red
	/// warning.
	/// </summary>
	IEnumerator QualityTimer()
	{
		yield return new WaitForSeconds (4.0f);
		if (QualityInfo.color == Color.white) {
			QualityInfo.text = string.Empty;
		}
	}
	public void ApplyQuality()
	{
		int qual = Mathf.FloorToInt (QualitySlider.value);
		print ("1");
		// A level above the cap changes nothing here; the warning comes from ChangeQuality.
		if (PlayerPrefs.GetInt ("QualityLimit") >= qual) {
			print ("2");
			QualitySettings.SetQualityLevel (qual);
			PlayerPrefs.SetInt ("Quality", qual);
			QualityInfo.text = "Plaese restart your device for better performance.";
			QualityInfo.color = Color.white;
			StartCoroutine (QualityTimer ());
		}
		else{
		}
	}
	public void OpenNameField()
	{
		if (NameField.activeInHierarchy) {
			NameField.SetActive (false);
		} else {
			NameField.SetActive (true);
		}
	}
	public void NameMoneyTexter()
	{
		// Without a stored nickname the name field opens instead; once a name exists, Texts needs
		// at least six entries.
		if (!PlayerPrefs.HasKey ("NickName")) {
			NameField.SetActive (true);
			
		} else {
			Texts [4].text = PlayerPrefs.GetString ("NickName");
			Texts [5].text = PlayerPrefs.GetInt ("rpdepot").ToString () + " SP";
		}
	}
	public void SensChanger()
	{
		PlayerPrefs.SetFloat ("Sens", SensSlider.value);
		SensText.text = Mathf.FloorToInt(PlayerPrefs.GetFloat ("Sens")*50).ToString ();
	}
	/// <summary>
	/// An empty entry gets a generated name: the int overload of Random.Range excludes 999, giving
	/// Player0 to Player998.
	/// </summary>
	public void SubmitName()
	{
		if (!string.IsNullOrEmpty (NamePicker.text)) {
			PlayerPrefs.SetString ("NickName", NamePicker.text);
		} else {
			PlayerPrefs.SetString ("NickName", "Player"+Random.Range (0, 999).ToString ());
		}
		NameMoneyTexter ();
		CloseLayers ();
	}
	// Update is called once per frame
	void Update () {
		// An error message left in PlayerPrefs is shown once in layer 3 and then deleted; if the
		// qt key exists, both keys are deleted and nothing is shown.
		if(PlayerPrefs.HasKey("ErrorMsg")&&!PlayerPrefs.HasKey("qt"))
		{
			ErrorText.text = PlayerPrefs.GetString ("ErrorMsg");
			OpenLayer (3);
			PlayerPrefs.DeleteKey ("ErrorMsg");

		}
		else if(PlayerPrefs.HasKey("qt"))
		{
			PlayerPrefs.DeleteKey("ErrorMsg");
			PlayerPrefs.DeleteKey("qt");
		}
		if (OpenImages) {
			// Each counter moves 4 units per second, so once in range a line fills or empties in a
			// quarter second.
			for (int i = 0; i < Lines.Length; i++) {
				if(LineCounters[i]!=1)
				{
					LineCounters [i] = Mathf.MoveTowards (LineCounters [i], 1, Time.deltaTime * 4);
					Lines [i].fillAmount = LineCounters [i];
				}
			}
		} else {
			for (int i = 0; i < Lines.Length; i++) {
				if(LineCounters[i]!=0)
				{
					LineCounters [i] = Mathf.MoveTowards (LineCounters [i], 0, Time.deltaTime * 4);
					Lines [i].fillAmount =  LineCounters [i];
				}
			}
		}
		if (Matching) {
			TryTime -= Time.deltaTime;
			// Shows whole seconds after a 0: prefix; 49.7 seconds remaining reads 0:49.
			TryTimer.text = "0:"+Mathf.FloorToInt (TryTime).ToString ();
		}
	}
	public void OpenLines()
	{
		for (int i = 0; i < LineCounters.Length; i++) {
			LineCounters [i] = -0.1f* i;
		}
		OpenImages = true;
		CamModeChoose (0);
		StartCoroutine (OpenTextCounter ());
	}
	IEnumerator OpenTextCounter()
	{
		yield return new WaitForSeconds (1.0f);
		OpenTexts ();
	}
	void CloseLines()
	{
		CloseTexts ();
		// Counters above 1 keep later lines full a little longer, mirroring the staggered opening.
		for (int i = 0; i < LineCounters.Length; i++) {
			LineCounters [i] =1+0.1f*i;
		}
		OpenImages = false;
		CamModeChoose (1);
	}
	void CloseTexts()
	{
		for (int i = 0; i < Texts.Length; i++) {
			Texts [i].gameObject.SetActive (false);
		}
	}
	void OpenTexts()
	{
		for (int i = 0; i < Texts.Length; i++) {
			Texts [i].gameObject.SetActive (true);
		}
	}
	/// <summary>
	/// 0 activates the first child of CamSelector; any other value activates the second.
	/// </summary>
	void CamModeChoose(int cam)
	{
		if (cam == 0) {
			CamSelector.transform.GetChild (1).gameObject.SetActive (false);
			CamSelector.transform.GetChild (0).gameObject.SetActive (true);
		} else {
			CamSelector.transform.GetChild (0).gameObject.SetActive (false);
			CamSelector.transform.GetChild (1).gameObject.SetActive (true);
		}
	}
	public void CancelMatch()
	{
		gameObject.GetComponent<WorkerMenu> ().StopTry ();
		Matching = false;
		Texts [0].gameObject.SetActive (false);
		Texts [0].text = "Play";
		MatchBackGround.SetActive (false);
		OpenLines ();

	}
	public void StartMatch()
	{
		ClickSound ();
		// A press does nothing until WorkerMenu reports a connection and VersionCheck accepts the
		// version.
		if (gameObject.GetComponent<WorkerMenu> ().connected && gameObject.GetComponent<VersionCheck> ().VersionOk) {
			if (!Matching) {
				gameObject.GetComponent<WorkerMenu> ().RandomCount = 15;
				// The int overload gives a countdown start of 45 to 54 seconds.
				TryTime = Random.Range (45, 55);
				Matching = true;
				CloseLines ();
				StartCoroutine (CancelText ());
				gameObject.GetComponent<WorkerMenu> ().RandomTry ();
			} else {
				CancelMatch ();
			}
		}
	}
	IEnumerator CancelText()
	{
		yield return new WaitForSeconds (0.5f);
		// A cancel within the wait keeps the Play label.
		if (!Matching) {
			yield break;
		}
		Texts [0].gameObject.SetActive (true);
		Texts [0].text = "Cancel";
		MatchBackGround.SetActive (true);
	}
	/// <summary>
	/// Shows only the layer at index LayerNo and hides the rest; an index outside Layers hides them
	/// all.
	/// </summary>
	public void OpenLayer(int LayerNo)
	{
		ClickSound ();
		CloseLines ();
		for (int i = 0; i < Layers.Length; i++) {
			if (LayerNo == i) {
				Layers [i].gameObject.SetActive (true);
			} else {
				Layers [i].gameObject.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Hides every layer, reopens the lines and clears any quality message left on the settings
	/// panel.
	/// </summary>
	public void CloseLayers()
	{
		ClickSound ();
		OpenLines ();
		QualityInfo.text = string.Empty;
		QualityInfo.color = Color.white;
		for (int i = 0; i < Layers.Length; i++) {
			Layers [i].gameObject.SetActive (false);
		}
	}
	public void OpenCharacter()
	{
		// FuelTimer is notified and two PlayerPrefs values are stored before the scene named
		// Loading replaces this one.
		GetComponent<FuelTimer> ().LeaveScene ();
		ClickSound ();
		PlayerPrefs.SetInt ("LoadLevel", 4);
		PlayerPrefs.SetInt ("Ekran", 0);
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Loading");
	}
	/// <summary>
	/// Needs an AudioSource on the same object.
	/// </summary>
	public void ClickSound()
	{
		GetComponent<AudioSource> ().Play ();
	}
}
