using UnityEngine;

/// <summary>
/// Holds the shared assets on "Gameengine": door sounds, the driver models by Gender, the
/// crosshair sprites and the hit sounds.
/// </summary>
public class WeaponTaker : MonoBehaviour
{
    // Doors[0] opens, Doors[1] closes.
    public AudioClip[] Doors;
    public GameObject[] EmptyPlayerModels;
    public Sprite NormalCross;
    public Sprite LockedCrossHair;
    public Sprite RecoilCross;
    public AudioClip[] FleshHit;
}
