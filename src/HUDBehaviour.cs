/*
 * Draws the aiming crosshairs on the canvas. Start swaps the inspector-assigned cross for the
 * scene's "CrossHairBig" image and clones it twice: a white lock-on cross and a red recoil cross,
 * both hidden. Each frame while the camera's AimOnce flag is set, Update places the lock-on cross
 * over the closest enemy and grows and fades the recoil cross with the current weapon's recoil.
 * Otherwise it hides both and recentres the lock-on cross.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Cinemachine;


public class HUDBehaviour : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so it points at whichever instance started last.
    /// </summary>
    public static HUDBehaviour instance;

    private PlayerBehaviour pB;

    public Text weaponAmmo;

    public Image weaponIcon;

    public Image centerCross;

    public int maxBulletHolesInScene = 256;

    public List<GameObject> bulletHoles = new List<GameObject>();

    private WeaponBase currentWeapon;

    [HideInInspector]
    public int nextBulletHole;

    void Start()
    {
        instance = this;
        centerCross.transform.localScale = new Vector3(.2f, .2f, 1);
        pB = GetComponent<PlayerBehaviour>();
        weaponAmmo.text = string.Empty;
        Cam = Camera.main;
        // Destroys the assigned cross's grandparent object, which takes that cross with it. The
        // field is then pointed at the scene's "CrossHairBig" image.
        Destroy(centerCross.transform.parent.transform.parent.gameObject);
        centerCross = GameObject.Find("CrossHairBig").GetComponent<Image>();
        centerCross.sprite = GameObject.Find("Gameengine").GetComponent<WeaponTaker>().NormalCross;
        // The clone copies the current sprite, and is then re-parented beside the original and
        // centred.
        StabilCross = Instantiate(centerCross.gameObject, centerCross.transform.position, centerCross.transform.rotation);
        StabilCross.transform.parent = centerCross.gameObject.transform.parent;
        StabilCross.transform.localPosition = Vector3.zero;
        StabilCross.transform.localScale = new Vector3(.4f, .4f, 1f);
        StabilCross.GetComponent<Image>().enabled = (true);
        StabilCross.GetComponent<Image>().raycastTarget = (false);
        StabilCross.GetComponent<Image>().color = Color.white;
        StabilCross.SetActive(false);
        // Update moves this lock-on RectTransform.
        CrossPos = StabilCross.GetComponent<RectTransform>();
        // Update uses the canvas size to turn viewport coordinates into canvas units.
        CanvasRect = (GameObject.Find("MyGameCanvas").GetComponent<RectTransform>());
        StabilCross.GetComponent<Image>().sprite = GameObject.Find("Gameengine").GetComponent<WeaponTaker>().LockedCrossHair;
        centerCross.sprite = GameObject.Find("Gameengine").GetComponent<WeaponTaker>().NormalCross;
        RecoilCross = Instantiate(centerCross.gameObject, centerCross.transform.position, centerCross.transform.rotation);
        RecoilCross.transform.parent = centerCross.gameObject.transform.parent;
        RecoilCross.transform.localPosition = Vector3.zero;
        RecoilCross.transform.localScale = new Vector3(.4f, .4f, 1f);
        RecoilCross.GetComponent<Image>().enabled = (true);
        RecoilCross.GetComponent<Image>().raycastTarget = (false);
        RecoilCross.GetComponent<Image>().color = Color.red;
        RecoilCross.SetActive(false);
        RecoilCross.GetComponent<Image>().sprite = GameObject.Find("Gameengine").GetComponent<WeaponTaker>().RecoilCross;
        Colorer = RecoilCross.GetComponent<Image>();
    }
    public GameObject WorldObject;
    RectTransform CrossPos;
    RectTransform CanvasRect;
    Camera Cam;
    GameObject StabilCross;
    GameObject RecoilCross;
    Image Colorer;


    void Update()
    {
        if (pB.cameraBehaviour.AimOnce)
        {
            StabilCross.SetActive(true);


            RecoilCross.SetActive(true);

            WorldObject = pB.cameraBehaviour.FindClosestEnemy();
            Vector2 ViewportPosition = Cam.WorldToViewportPoint(WorldObject.transform.position);
            // This gives an offset from the canvas centre. For example, viewport (0.75, 0.5) on a
            // 1920x1080 canvas gives (1440-960, 540-540) = (480, 0).
            Vector2 WorldObject_ScreenPosition = new Vector2(
            ((ViewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
            ((ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));

            CrossPos.anchoredPosition = WorldObject_ScreenPosition;

            // Runs after the anchor update, so the recoil cross sits on the lock-on cross in the
            // same frame.
            RecoilCross.transform.position = StabilCross.transform.position;
            // The recoil cross grows from the lock-on scale by twice the recoil. A recoil of 0.1
            // gives 0.4+0.2 = 0.6.
            RecoilCross.transform.localScale = new Vector3(
                StabilCross.transform.localScale.x + pB.currentWeapon.currentRecoil * 2,
                StabilCross.transform.localScale.y + pB.currentWeapon.currentRecoil * 2,
                1);
            // Alpha is three times the scale gap between the two crosses. Recoil 0.1 gives a gap
            // of (0.2, 0.2, 0), magnitude ≈0.283, alpha ≈0.85. Zero recoil makes it invisible.
            Colorer.color = new Color(Colorer.color.r, Colorer.color.g, Colorer.color.b, (RecoilCross.transform.localScale - CrossPos.transform.localScale).magnitude * 3 );
        }
        else
        {
            StabilCross.SetActive(false);
            RecoilCross.SetActive(false);
            CrossPos.anchoredPosition = Vector2.zero;
        }
    }


}
