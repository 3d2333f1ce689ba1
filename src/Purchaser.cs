/*
 * Registers four consumable and five non-consumable product IDs with Unity IAP and keeps
 * PlayerPrefs unlock flags in step with the store. Start adds the products and begins
 * initialization. OnInitialized keeps the controller and restores or clears the flags using
 * receipts. ProcessPurchase grants the reward for each delivered purchase. BuyProduct starts a
 * purchase through the kept controller, so it depends on initialization having succeeded first.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Stays null until OnInitialized assigns it; buyProduct reads it.
    /// </summary>
    private IStoreController controller;

	public GameObject Infit;
	public GameObject ads;


	/// <summary>
	/// ProcessPurchase matches these by position, so index 0 through 3 add 500, 1000, 5000 and
	/// 10000 to "rpdepot"; reordering the array changes which amount each ID grants.
	/// </summary>
	private string[] ProductsCon = {
		"500sp", 
		"1000sp", 
		"5000sp", 
		"10000sp" 
	};

	/// <summary>
	/// ProcessPurchase matches these by position, while OnInitialized looks them up by literal
	/// string, so both places must change together.
	/// </summary>
	private string[] ProductsNCon = {
		"noads",
		"infinitylives",
		"dark_girl",
		"ely_soldier",
		"pirate"
	};


	 void Start()
    {
		StandardPurchasingModule module = StandardPurchasingModule.Instance();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

		foreach (string id in ProductsCon)
		{
			builder.AddProduct(id, ProductType.Consumable);
		}
		foreach (string id in ProductsNCon)
		{
			builder.AddProduct(id, ProductType.NonConsumable);
		}

        // The result comes back asynchronously to this listener through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Hides child index 1 and asks the CameraFocuser on the object named "CharacterCreatorEngine"
    /// to close its menu.
    /// </summary>
    public void CloseMarketCloth(){
		transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find ("CharacterCreatorEngine").GetComponent<CameraFocuser> ().CloseMenu ();
	}
	public void OpenMarketCloth(){
		transform.GetChild(1).gameObject.SetActive(true);
	}
   public void OnInitialized(IStoreController controllers, IExtensionProvider provider)
    {
        controller = controllers;
		print ("Ready");

        // Retrieve all our products
        UnityEngine.Purchasing.Product noads = controller.products.WithID("noads");
		UnityEngine.Purchasing.Product infit = controller.products.WithID("infinitylives");
		UnityEngine.Purchasing.Product vip =   controller.products.WithID("dark_girl");
		UnityEngine.Purchasing.Product vip2 =   controller.products.WithID("ely_soldier");
		UnityEngine.Purchasing.Product pirate =   controller.products.WithID("pirate");

        // A receipt re-sets the product's flag, restoring unlocks whose PlayerPrefs are gone. For
        // a character product with no receipt, its flag is deleted and a "Gender" equal to its
        // character number falls back to 0.
        if (noads.hasReceipt)
        {
			PlayerPrefs.SetInt("ADS", 2);
			ads.SetActive(false);
        }
		if (infit.hasReceipt)
		{
			PlayerPrefs.SetInt("Infinity", 1);
			Infit.SetActive(false);
		}
		if (vip.hasReceipt)
		{
			PlayerPrefs.SetInt("char9", 1);
		}else {
			if (PlayerPrefs.HasKey ("char9")) {
				PlayerPrefs.DeleteKey ("char9");
			} 
			if (PlayerPrefs.GetInt ("Gender") == 9) {
				PlayerPrefs.SetInt ("Gender", 0);
			}
		}
		if (vip2.hasReceipt)
		{
			PlayerPrefs.SetInt("char10", 1);
			// "Ely_Sory" marks that char1 through char9 were granted with this product, so that
			// grant runs once. ProcessPurchase sets "Ely_Sory" on purchase, so that path skips the
			// grant.
			if (!PlayerPrefs.HasKey("Ely_Sory"))
			{
				PlayerPrefs.SetInt("char1", 1);
				PlayerPrefs.SetInt("char2", 1);
				PlayerPrefs.SetInt("char3", 1);
				PlayerPrefs.SetInt("char4", 1);
				PlayerPrefs.SetInt("char5", 1);
				PlayerPrefs.SetInt("char6", 1);
				PlayerPrefs.SetInt("char7", 1);
				PlayerPrefs.SetInt("char8", 1);
				PlayerPrefs.SetInt("char9", 1);
				PlayerPrefs.SetInt("Ely_Sory", 1);
			}
		}else {
			if (PlayerPrefs.HasKey ("char10")) {
				PlayerPrefs.DeleteKey ("char10");
			} 
			if (PlayerPrefs.GetInt ("Gender") == 10) {
				PlayerPrefs.SetInt ("Gender", 0);
			}
		}
		if (pirate.hasReceipt)
		{
			PlayerPrefs.SetInt("char12", 1);
		}else {
			if (PlayerPrefs.HasKey ("char12")) {
				PlayerPrefs.DeleteKey ("char12");
			} 
			if (PlayerPrefs.GetInt ("Gender") == 12) {
				PlayerPrefs.SetInt ("Gender", 0);
			}
		}
    }

    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        print("Failed : " + reason);
    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason reason)
    {
        print("Purch Failed : " + product);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
		// The ID is compared ordinally against each array slot in turn and the first match wins;
		// an ID matching none grants nothing yet is still reported complete.
		if (String.Equals(args.purchasedProduct.definition.id, ProductsCon[0], StringComparison.Ordinal))
		{
			// GetInt returns 0 for a missing key, so a first "500sp" purchase leaves "rpdepot" at
			// 500; from 250 it becomes 750.
			PlayerPrefs.SetInt("rpdepot",PlayerPrefs.GetInt("rpdepot")+500);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, ProductsCon[1], StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt("rpdepot",PlayerPrefs.GetInt("rpdepot")+1000);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, ProductsCon[2], StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt("rpdepot",PlayerPrefs.GetInt("rpdepot")+5000);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, ProductsCon[3], StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt("rpdepot",PlayerPrefs.GetInt("rpdepot")+10000);
		}

		else if (String.Equals(args.purchasedProduct.definition.id, ProductsNCon[0], StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt("ADS",2);
			ads.SetActive(false);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, ProductsNCon[1], StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt("Infinity",1);
			Infit.SetActive(false);
		}
		else if  (String.Equals(args.purchasedProduct.definition.id, ProductsNCon[2], StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt("char9",1);
			GameObject.Find ("CharacterCreatorEngine").GetComponent<CameraFocuser> ().ApproveBuy ();
		}
		else if  (String.Equals(args.purchasedProduct.definition.id, ProductsNCon[3], StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt("char10",1);
			PlayerPrefs.SetInt("Ely_Sory",1);
			GameObject.Find ("CharacterCreatorEngine").GetComponent<CameraFocuser> ().ApproveBuy ();
		}
		else if  (String.Equals(args.purchasedProduct.definition.id, ProductsNCon[4], StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt("char12",1);
			GameObject.Find ("CharacterCreatorEngine").GetComponent<CameraFocuser> ().ApproveBuy ();
		}
		// Complete tells the store the purchase is finished, so it is not delivered again.
		return PurchaseProcessingResult.Complete;
    }
    
	public void BuyProduct(string ID)
    {
        buyProduct(ID);
    }

    void buyProduct(string ID)
    {
        UnityEngine.Purchasing.Product currproduct = controller.products.WithID(ID);

        // A missing or unavailable product only logs an error; otherwise the outcome arrives later
        // through ProcessPurchase or OnPurchaseFailed.
        if (null != currproduct && currproduct.availableToPurchase)
        {
			print ("purhcasing...");
            controller.InitiatePurchase(ID);
        }
		else
		{
			print ("purchase error");
		}
    }
}
