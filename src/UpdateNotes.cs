/*
 * Shows the update notes panel until the player closes it with the toggle on. The version code
 * from VersionCheck on the same object is saved, so the panel stays hidden until that code
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpdateNotes : MonoBehaviour {
    public Transform UpdateNoteField;
    public Toggle myTog;


    // Use this for initialization
    void Start () {
        if(PlayerPrefs.GetString("Updates") != this.GetComponent<VersionCheck>().versionCode)
        {
            // The panel is the first child of UpdateNoteField. Both Start and Close use that same
            // index.
            UpdateNoteField.GetChild(0).gameObject.SetActive(true);
        }

    }
    public void Close()
    {
        if (myTog.isOn)
        {
            // With the toggle off, nothing is saved, so the panel appears again on the next start.
            PlayerPrefs.SetString("Updates", this.GetComponent<VersionCheck>().versionCode);
        }
        UpdateNoteField.GetChild(0).gameObject.SetActive(false);
    }
  	
}
