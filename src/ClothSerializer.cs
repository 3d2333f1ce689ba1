/*
 * Keeps a networked character's outfit in step across Photon clients. The owning client loads its
 * clothing indices from PlayerPrefs when it starts or is enabled. OnPhotonSerializeView then
 * streams those indices and the bag, vest and helmet flags to remote copies, which store them in
 * the same fields. On remote copies, Update passes the received indices to the sibling
 * ClothPicker. On every copy, Update also makes the picker's shown bag, vest and helmet match the
 * three flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class ClothSerializer : Photon.MonoBehaviour
{

    /// <summary>
    /// Equipment flags that Update mirrors onto the picker; the owner writes them to the stream and
    /// remote copies overwrite them from it.
    /// </summary>
    public bool HasBag;
    public bool HasVest;
    public bool HasHelmet;
    /// <summary>
    /// Indices into the ClothPicker's option lists. The owner reads them from PlayerPrefs and
    /// remote copies receive them over the stream; a remote Masks of -1 means the owner had no
    /// saved mask.
    /// </summary>
    public int Hairs;
    public int Tops;
    public int Pants;
    public int Shoes;
    public int Bags;
    public int Packs;
    public int Vests;
    public int Helmets;
    public int Masks;

    private ClothPicker myPicker;


    void Start()
    {
        // Cached because Update calls into the picker every frame.
        myPicker = GetComponent<ClothPicker>();
        if (photonView.isMine)
        {
            // PlayerPrefs.GetInt returns 0 for a key that was never saved, so an owner with no
            // saved choices gets index 0 in every slot.
            Hairs = PlayerPrefs.GetInt("Hair");
            Tops = PlayerPrefs.GetInt("Top");
            Pants = PlayerPrefs.GetInt("Pant");
            Shoes = PlayerPrefs.GetInt("Shoe");
            Bags = PlayerPrefs.GetInt("Bag");
            Packs = PlayerPrefs.GetInt("Pack");
            Vests = PlayerPrefs.GetInt("Vests");
            Helmets = PlayerPrefs.GetInt("Helmet");
            Masks = PlayerPrefs.GetInt("Mask");
        }
        else
        {

        }
    }

    void OnEnable()
    {
        // Reloads on each enable, so after the object is reactivated the owner's fields again
        // match the saved choices.
        myPicker = GetComponent<ClothPicker>();
        if (photonView.isMine)
        {
            Hairs = PlayerPrefs.GetInt("Hair");
            Tops = PlayerPrefs.GetInt("Top");
            Pants = PlayerPrefs.GetInt("Pant");
            Shoes = PlayerPrefs.GetInt("Shoe");
            Bags = PlayerPrefs.GetInt("Bag");
            Packs = PlayerPrefs.GetInt("Pack");
            Vests = PlayerPrefs.GetInt("Vests");
            Helmets = PlayerPrefs.GetInt("Helmet");
            Masks = PlayerPrefs.GetInt("Mask");
        }
        else
        {

        }
    }

    void Update()
    {
        if (photonView.isMine)
        {
        }
        else
        {
            // The chosen hair object's active state marks whether the outfit has been applied;
            // while it is inactive, every slot is picked again from the received indices. Hairs
            // must be a valid index into myPicker.Hairs or this lookup throws.
            if (!myPicker.Hairs[Hairs].gameObject.activeInHierarchy)
            {
                myPicker.PickHair(Hairs);
                myPicker.PickTop(Tops);
                myPicker.PickPant(Pants);
                myPicker.PickShoes(Shoes);
                myPicker.PickBag(Bags);
                myPicker.PickPack(Packs);
                myPicker.PickVest(Vests);
                myPicker.PickHelmet(Helmets);
                // -1 is what the writer sends when no mask key was saved, so it means show no
                // mask.
                if (Masks != -1)
                {
                    myPicker.PickMask(Masks);
                }
                else
                {
                    myPicker.HideMask();
                }
            }
        }
        // Each flag acts only when it differs from the picker's state, so Show and Hide run once
        // per change rather than every frame. Putting on a helmet hides the hair, and taking it
        // off shows the hair again.
        if (HasHelmet && !myPicker.HelmetState)
        {
            myPicker.ShowHelmet();
            myPicker.HideHair();
        }
        else
        {
            if (!HasHelmet && myPicker.HelmetState)
            {
                myPicker.HideHelmet();
                myPicker.ShowHair();
            }
        }
        if (HasBag && !myPicker.BagState)
        {
            myPicker.ShowBag();
        }
        else
        {
            if (!HasBag && myPicker.BagState)
            {
                myPicker.HideBag();
            }
        }
        if (HasVest && !myPicker.VestState)
        {
            myPicker.ShowVest();
        }
        else
        {
            if (!HasVest && myPicker.VestState)
            {
                myPicker.HideVest();
            }
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The reader takes values in exactly this order, so any field added, removed or moved here
        // must change the same way in the else branch; for example, Hairs is sent last and read
        // last.
        if (stream.isWriting)
        {
            stream.SendNext(HasBag);
            stream.SendNext(HasVest);
            stream.SendNext(HasHelmet);
            stream.SendNext(Tops);
            stream.SendNext(Pants);
            stream.SendNext(Shoes);
            stream.SendNext(Bags);
            stream.SendNext(Packs);
            stream.SendNext(Vests);
            stream.SendNext(Helmets);
            // Tests the saved key rather than Masks, so an owner who never saved a mask sends -1
            // even though Masks holds GetInt's default of 0.
            if (PlayerPrefs.HasKey("Mask"))
            {
                stream.SendNext(Masks);
            }
            else
            {
                stream.SendNext(-1);
            }
            stream.SendNext(Hairs);
        }
        else
        {
            // Casts must match the sent types: three bools followed by nine ints.
            this.HasBag = (bool)stream.ReceiveNext();
            this.HasVest = (bool)stream.ReceiveNext();
            this.HasHelmet = (bool)stream.ReceiveNext();
            this.Tops = (int)stream.ReceiveNext();
            this.Pants = (int)stream.ReceiveNext();
            this.Shoes = (int)stream.ReceiveNext();
            this.Bags = (int)stream.ReceiveNext();
            this.Packs = (int)stream.ReceiveNext();
            this.Vests = (int)stream.ReceiveNext();
            this.Helmets = (int)stream.ReceiveNext();
            this.Masks = (int)stream.ReceiveNext();
            this.Hairs = (int)stream.ReceiveNext();
        }
    }
}
