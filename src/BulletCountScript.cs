using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the local player's ammo of bulletType (item id 4 to 8) on a bag slot.
/// </summary>
public class BulletCountScript : MonoBehaviour
{
    public int bulletType;

    void Update()
    {
        PlayerBehaviour pb = GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().myPlayerBehav;
        int count = 0;
        if (bulletType == 4)
        {
            count = pb.ARAmmo;
        }
        if (bulletType == 5)
        {
            count = pb.SMGAmmo;
        }
        if (bulletType == 6)
        {
            count = pb.SRAmmo;
        }
        if (bulletType == 7)
        {
            count = pb.PSAmmo;
        }
        if (bulletType == 8)
        {
            count = pb.SGAmmo;
        }
        GetComponent<Text>().text = count.ToString();
    }
}
