/*
 * Keeps a life counter that gains one life per 40-minute countdown, up to Maxlives, and saves the
 * lives and a reference time in PlayerPrefs. On start, CheckTime either refills lives or credits
 * the whole blocks that passed since the saved time. Update then runs the countdown and calls
 * TimeisUp when it ends.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class FuelTimer : MonoBehaviour {
	public int Lives;
	public int Maxlives;
	public float LeftTime;
	public Text LiveText;
	public Text TimeText;
	// Use this for initialization
	void Start () {
		LeftTime=40*60;
		CheckTime();
	}
	
	// Update is called once per frame
	void Update () {
		// Pressing Q clears all saved prefs, so the next start refills lives as on a first run.
		if(Input.GetKeyDown("q"))
			PlayerPrefs.DeleteAll();
		if(Lives<Maxlives){
			LeftTime-=Time.deltaTime;
			// Minutes and seconds are shown without zero padding; for example, 1505 seconds shows
			// as "+1 25:5".
			TimeText.text="+1 "+Mathf.FloorToInt(LeftTime/60).ToString()+":"+Mathf.FloorToInt(LeftTime%60).ToString();
			if(LeftTime<=0){
				TimeisUp();
			}
		}else{
			TimeText.text=string.Empty;
		}
	}
	void TimeisUp(){
		LeftTime=40*60;
		Lives++;
		if(Lives>=Maxlives){
			Lives=Maxlives;
		}
		LiveText.text="x "+Lives.ToString();
		PlayerPrefs.SetInt("Lives",Lives);
		// The saved life is counted from now on, so a restart does not count its block again.
		PlayerPrefs.SetFloat("LastHour",DateTime.Now.Hour);
		PlayerPrefs.SetFloat("LastMin",DateTime.Now.Minute);
	}
	void CheckTime(){
		if(!PlayerPrefs.HasKey("LastMin")){
			Lives=Maxlives;
			PlayerPrefs.SetInt("Lives",Lives);
			PlayerPrefs.SetFloat("LastYear",DateTime.Now.Year);
			PlayerPrefs.SetFloat("LastMonth",DateTime.Now.Month);
			PlayerPrefs.SetFloat("LastDay",DateTime.Now.Day);
			PlayerPrefs.SetFloat("LastHour",DateTime.Now.Hour);
			PlayerPrefs.SetFloat("LastMin",DateTime.Now.Minute);
			PlayerPrefs.SetFloat("Live",Lives);
			
		}else{
			float y=DateTime.Now.Year;
			float m=DateTime.Now.Month;
			float d=DateTime.Now.Day;
			float h=DateTime.Now.Hour;
			float mi=DateTime.Now.Minute;
			
			float ly=PlayerPrefs.GetFloat("LastYear");
			float lm=PlayerPrefs.GetFloat("LastMonth");
			float ld=PlayerPrefs.GetFloat("LastDay");
			float lh=PlayerPrefs.GetFloat("LastHour");
			float lmi=PlayerPrefs.GetFloat("LastMin");
			
			if(y>ly){
				Lives=Maxlives;
			}else{
				if(m>lm){
					Lives=Maxlives;
				}else{
					if(d>ld){
						Lives=Maxlives;
					}else{
						// A later year, month or day, or a gap of three or more hours, refills the
						// lives outright.
						if((h-lh)>=3){
							Lives=Maxlives;
						}else{
							// diff is the elapsed time in seconds. For example, saved 10:00 and
							// now 11:30 give 5400, which adds floor(5400/2400)=2 lives and leaves
							// 2400-600=1800 seconds.
							float diff=((h+mi/60)-(lh+lmi/60))*3600;
							print(diff);
							if(diff>(40f*60f)){
								LeftTime=(40f*60f)-diff%(40f*60f);
								Lives=PlayerPrefs.GetInt("Lives")+Mathf.FloorToInt(diff/(40f*60f));
								print("hdd");
							}else{
								// A diff of exactly 2400 lands here and leaves LeftTime at 0, so
								// when lives are below the maximum the first Update grants the
								// life.
								LeftTime=(40f*60f)-diff;
								Lives=PlayerPrefs.GetInt("Lives");
								print("ssd");
							}
							if(Lives>Maxlives){
								Lives=Maxlives;
							}
						}
					}
				}
			}
			PlayerPrefs.SetInt("Lives",Lives);
			LiveText.text="x "+Lives.ToString();
			
			
			// The start of the running countdown is saved as the new reference on every start
			// (the minutes may go below 0), so a restart keeps its progress.
			PlayerPrefs.SetFloat("LastYear",DateTime.Now.Year);
			PlayerPrefs.SetFloat("LastMonth",DateTime.Now.Month);
			PlayerPrefs.SetFloat("LastDay",DateTime.Now.Day);
			PlayerPrefs.SetFloat("LastHour",DateTime.Now.Hour);
			PlayerPrefs.SetFloat("LastMin",DateTime.Now.Minute-(40*60-LeftTime)/60);
		}
	}

	public void LeaveScene(){
		
	}
}
