/*
 * Dresses a character model by switching on one GameObject per clothing slot and hiding or showing
 * whole slots through their SkinnedMeshRenderers. On Start, a model without a PhotonView, or the
 * local player's networked model, applies the indices saved in PlayerPrefs. A remote player's copy
 * skips that step and keeps its prefab state. Every model then hides its helmet, bag and vest
 * renderers, which callers can turn back on with the Show methods. An item is visible only while
 * its GameObject is active and its renderer is enabled, so the Pick methods and the Hide/Show
 * methods work on separate switches.
 */
using UnityEngine;

public class ClothPicker : Photon.MonoBehaviour
{

    public GameObject[] Hairs;
    public GameObject[] Tops;
    public GameObject[] Pants;
    public GameObject[] Shoes;
    public GameObject[] Bags;
    public GameObject[] Packs;
    public GameObject[] Vests;
    public GameObject[] Helmets;
    public GameObject[] Masks;
    public GameObject[] Glases;

    /// <summary>
    /// HelmetState, VestState and BagState track the last Hide or Show call for their slot; hair
    /// and mask have no such flag.
    /// </summary>
    public bool HelmetState;
    public bool VestState;
    public bool BagState;

	// Use this for initialization
	void Start ()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so unsaved slots show their first item.
        // The mask is picked only when its key exists; otherwise it keeps its scene state.
        if (!GetComponent<PhotonView>())
        {
            //standart base
            PickHair(PlayerPrefs.GetInt("Hair"));
            PickTop(PlayerPrefs.GetInt("Top"));
            PickPant(PlayerPrefs.GetInt("Pant"));
            PickShoes(PlayerPrefs.GetInt("Shoe"));
            PickBag(PlayerPrefs.GetInt("Bag"));
            PickPack(PlayerPrefs.GetInt("Pack"));
            PickVest(PlayerPrefs.GetInt("Vests"));
            PickHelmet(PlayerPrefs.GetInt("Helmet"));
            if (PlayerPrefs.HasKey("Mask"))
            {
              PickMask(PlayerPrefs.GetInt("Mask"));
            }
        }
        else
        {
            if (photonView.isMine)
            {
                //standart set 
                PickHair(PlayerPrefs.GetInt("Hair"));
                PickTop(PlayerPrefs.GetInt("Top"));
                PickPant(PlayerPrefs.GetInt("Pant"));
                PickShoes(PlayerPrefs.GetInt("Shoe"));
                PickBag(PlayerPrefs.GetInt("Bag"));
                PickPack(PlayerPrefs.GetInt("Pack"));
                PickVest(PlayerPrefs.GetInt("Vests"));
                PickHelmet(PlayerPrefs.GetInt("Helmet"));
                if (PlayerPrefs.HasKey("Mask"))
                {
                    PickMask(PlayerPrefs.GetInt("Mask"));
                }
           
            }
        }
        // Runs for every model, remote copies included, so these three slots start hidden until a
        // Show call.
        HideHelmet();
        HideBag();
        HideVest();

	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    /// <summary>
    /// Activates only the element at hairNo and deactivates all others; a negative or too-large
    /// index leaves the whole slot inactive. Example: hairNo 2 with four hairs leaves only Hairs[2]
    /// active. The other Pick methods follow the same rule.
    /// </summary>
    public void PickHair(int hairNo)
    {
        for (int i = 0; i < Hairs.Length; i++)
        {
            if (i != hairNo)
            {
                Hairs[i].gameObject.SetActive(false);
            }
            else
            {
                 Hairs[i].gameObject.SetActive(true);
            }
        }
    }
    public void PickTop(int topNo)
    {
        for (int i = 0; i < Tops.Length; i++)
        {
            if (i != topNo)
            {
                Tops[i].gameObject.SetActive(false);
            }
            else
            {
                 Tops[i].gameObject.SetActive(true);
            }
        }
    }
    public void PickPant(int PantNp)
    {
        for (int i = 0; i < Pants.Length; i++)
        {
            if (i != PantNp)
            {
                Pants[i].gameObject.SetActive(false);
            }
            else
            {
                 Pants[i].gameObject.SetActive(true);
            }
        }
    }
    public void PickShoes(int shoeNo)
    {
        for (int i = 0; i < Shoes.Length; i++)
        {
            if (i != shoeNo)
            {
                Shoes[i].gameObject.SetActive(false);
            }
            else
            {
                 Shoes[i].gameObject.SetActive(true);
            }
        }
    }
    public void PickBag(int Bagno)
    {
        for (int i = 0; i < Bags.Length; i++)
        {
            if (i != Bagno)
            {
                Bags[i].gameObject.SetActive(false);
            }
            else
            {
                 Bags[i].gameObject.SetActive(true);
            }
        }
    }
    public void PickPack(int Packno)
    {
        for (int i = 0; i < Packs.Length; i++)
        {
            if (i != Packno)
            {
                Packs[i].gameObject.SetActive(false);
            }
            else
            {
                 Packs[i].gameObject.SetActive(true);
            }
        }
    }
    public void PickVest(int Vestno)
    {
        for (int i = 0; i < Vests.Length; i++)
        {
            if (i != Vestno)
            {
                Vests[i].gameObject.SetActive(false);
            }
            else
            {
                 Vests[i].gameObject.SetActive(true);
            }
        }
    }
    public void PickHelmet(int Helmetno)
    {
        for (int i = 0; i < Helmets.Length; i++)
        {
            if (i != Helmetno)
            {
                Helmets[i].gameObject.SetActive(false);
            }
            else
            {
                 Helmets[i].gameObject.SetActive(true);
            }
        }
    }
    public void PickMask(int MaskNo)
    {
        for (int i = 0; i < Masks.Length; i++)
        {
            if (i != MaskNo)
            {
                Masks[i].gameObject.SetActive(false);
            }
            else
            {
                 Masks[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Glasses are never chosen in Start, so they keep their prefab state until this is called.
    /// </summary>
    public void PickGlases(int Glassno)
    {
        for (int i = 0; i < Glases.Length; i++)
        {
            if (i != Glassno)
            {
                Glases[i].gameObject.SetActive(false);
            }
            else
            {
                 Glases[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Disables the renderer on every hair item, whether or not it is the picked one; each element
    /// needs a SkinnedMeshRenderer for this to work.
    /// </summary>
    public void HideHair()
    {
        for (int i = 0; i < Hairs.Length; i++)
        {
            Hairs[i].gameObject.GetComponent<SkinnedMeshRenderer>().enabled = false;
        }
    }
    public void ShowHair()
    {
        for (int i = 0; i < Hairs.Length; i++)
        {
            Hairs[i].gameObject.GetComponent<SkinnedMeshRenderer>().enabled = true;
        }
    }
    /// <summary>
    /// Hiding leaves the picked helmet active, so ShowHelmet brings back the same one without
    /// picking again.
    /// </summary>
    public void HideHelmet()
    {
      for (int i = 0; i < Helmets.Length; i++)
        {
          Helmets[i].gameObject.GetComponent<SkinnedMeshRenderer>().enabled = false;
        }
        HelmetState = false;
    }
    public void ShowHelmet()
    {
        for (int i = 0; i < Helmets.Length; i++)
        {
            Helmets[i].gameObject.GetComponent<SkinnedMeshRenderer>().enabled = true;
        }
        HelmetState = true;
    }
    public void HideBag()
    {
        for (int i = 0; i < Bags.Length; i++)
        {
            Bags[i].gameObject.GetComponent<SkinnedMeshRenderer>().enabled = false;
        }
        BagState = false;
    }
    public void ShowBag()
    {
        for (int i = 0; i < Bags.Length; i++)
        {
            Bags[i].gameObject.GetComponent<SkinnedMeshRenderer>().enabled = true;
        }
        BagState = true;
    }
    public void HideVest()
    {
        for (int i = 0; i < Vests.Length; i++)
        {
            Vests[i].gameObject.GetComponent<SkinnedMeshRenderer>().enabled = false;
        }
        VestState = false;
    }
    public void ShowVest()
    {
        for (int i = 0; i < Vests.Length; i++)
        {
            Vests[i].gameObject.GetComponent<SkinnedMeshRenderer>().enabled = true;
        }
        VestState = true;
    }
    /// <summary>
    /// Mask hide and show change only renderers and record no state.
    /// </summary>
    public void HideMask()
    {
        for (int i = 0; i < Masks.Length; i++)
        {
          Masks[i].gameObject.GetComponent<SkinnedMeshRenderer>().enabled = false;
        }
    }
    public void ShowMask()
    {
        for (int i = 0; i < Masks.Length; i++)
        {
            Masks[i].gameObject.GetComponent<SkinnedMeshRenderer>().enabled = true;
        }
    }
}
