using UnityEngine;

/// <summary>
/// Follows its car's CoverPos; CarGround sets myCar when it spawns the cover.
/// </summary>
public class CarCover : MonoBehaviour
{
    public CarDrive myCar;

    void Update()
    {
        if (myCar)
        {
            transform.position = myCar.CoverPos.position;
            transform.rotation = myCar.CoverPos.rotation;
        }
    }
}
