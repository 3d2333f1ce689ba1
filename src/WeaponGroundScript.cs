/*
 * A networked weapon pickup that shows a grab prompt to the first player who enters its trigger.
 * Grabbing it gives the weapon through ControlObject and destroys the pickup on every client.
 * Start copies the prompt prefab from ControlObject, OnTriggerEnter builds the prompt and adds
 * WeaponGroundIcon, and OnTriggerExit takes both away again.
 */
using UnityEngine;
public class WeaponGroundScript : Photon.MonoBehaviour
{
    public int id;
    /// <summary>
    /// This is true while a player holds the prompt, which stops other entering colliders from
    /// creating a second one.
    /// </summary>
    bool once;
    public Transform Player, Scaler, Icon;
    public GameObject GrabCanvas;
    // Use this for initialization
    void Start()
    {
        GrabCanvas = GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().GrabCanvas;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Grab()
    {
        // The weapon is taken only if its id is in neither weapon slot, IT1no or IT2no.
        if (GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().IT1no != id && GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().IT2no != id)
        {
            GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().GrabWeapon(id);
            // Calling the RPC on all targets runs OpenIt on every client, so each copy of the
            // pickup is destroyed.
            photonView.RPC("OpenIt", PhotonTargets.All, null);
        }
    }
    [PunRPC]
    void OpenIt()
    {
        Destroy(this.gameObject);
    }
    void OnTriggerEnter(Collider col)
    {
        if (!once)
        {
            // Both active and waiting players can trigger the prompt.
            if (col.gameObject.tag == "Player" || col.gameObject.tag == "WaitingPlayer")
            {
                once = true;
                Player = col.transform;

                GameObject ng = (GameObject)Instantiate(GrabCanvas, transform.position, transform.rotation);
                ng.transform.parent = this.transform;
                ng.transform.localPosition = new Vector3(0, 0, 0);
                ng.transform.localEulerAngles = new Vector3(0, 0, 0);
                // Putting the prompt first among the children lets OnTriggerExit find it with
                // GetChild(0).
                ng.transform.SetSiblingIndex(0);
                // Scaler and Icon must be set before WeaponGroundIcon is added, because its Update
                // reads them.
                Scaler = ng.transform.GetChild(0).transform;
                Icon = ng.transform.GetChild(0).transform.GetChild(0).transform;
                WeaponGroundIcon rt = this.gameObject.AddComponent(typeof(WeaponGroundIcon)) as WeaponGroundIcon;

            }
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (once)
        {
            // Only the stored Player leaving removes the prompt.
            if (col.transform == Player)
            {
                once = false;
                Player = null;
                if (this.GetComponent<WeaponGroundIcon>())
                {
                    Destroy(this.GetComponent<WeaponGroundIcon>());
                }
                // This removes the prompt created on enter, which was placed at sibling index 0.
                Destroy(this.transform.GetChild(0).gameObject);
            }
        }
    }
}
