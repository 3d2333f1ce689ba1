using UnityEngine;

/// <summary>
/// The character creator's menu: closes its open panel and shows bought characters unlocked.
/// </summary>
public class CameraFocuser : MonoBehaviour
{
    public GameObject MenuPanel;
    // Character i is unlocked by the "char"+i key; child 0 of each is its lock.
    public Transform[] Characters;

    public void CloseMenu()
    {
        MenuPanel.SetActive(false);
    }

    public void ApproveBuy()
    {
        for (int i = 0; i < Characters.Length; i++)
        {
            Characters[i].GetChild(0).gameObject.SetActive(!PlayerPrefs.HasKey("char" + i));
        }
    }
}
