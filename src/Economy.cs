/*
 * Keeps the player's credits and unlock flags in EncryptedPrefs and runs a purchase dialog made of
 * three modals (confirm, success, packages) under one container. When the balance is short, it
 * sells credit packs through GoogleIAB and consumes each pack right after buying it. The flow runs
 * buyItem, then OnConfirmClick, then OnCreditsN, then BuyAndConsumeSpecific, then the store
 * events, then restartBuyItem, which finishes the pending item or shows the confirm modal again.
 * All of this shares static state: the pending item and one slot per callback kind. initialize
 * must run first, because it sets the container that every dialog method uses.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class Economy : MonoBehaviour {

	/// <summary>
	/// Set only by initialize. Every static dialog method dereferences these, so calling them
	/// earlier throws.
	/// </summary>
	static GameObject iapInstance;
	static Economy iapEconomy;
	/// <summary>
	/// Callbacks for spending credits on the pending item, replaced on each buyItem call.
	/// </summary>
	static System.Action SuccessCallback;
	static System.Action FailCallback;
	/// <summary>
	/// Store callbacks have one slot per kind, so a newer BuySpecific or ConsumeSpecific request
	/// replaces the older one.
	/// </summary>
	static System.Action PurchaseSuccessCallback;
	static System.Action PurchaseFailCallback;
	static System.Action ConsumeSuccessCallback;
	static System.Action ConsumeFailCallback;

	/// <summary>
	/// Pending item, kept after buyItem so that restartBuyItem can resume it once credits arrive.
	/// </summary>
	static string itemName;
	static string itemID;
	static int creditsRequired;

	public GameObject Darkbox;
	
	public GameObject ConfirmModal;
	public GameObject ConfirmText;
	public GameObject ConfirmButton;
	
	public GameObject SuccessModal;
	public GameObject SuccessText;
	
	public GameObject PackagesModal;
	public GameObject PackagesFooter;

	/// <summary>
	/// Seeds the balance only while the stored value reads as 0 (see SetDefaultInt).
	/// </summary>
	static int initialCredits = 500;

	public void Start () {
	}

	/// <summary>
	/// Cancel closes one modal per press. Packages is checked first because OnConfirmClick opens it
	/// without hiding the confirm modal underneath.
	/// </summary>
	public void Update () {
		if (Input.GetButtonDown ("Cancel")) {
			if (PackagesModal.activeSelf) {
				OnPackagesCloseClick();
			} else if (ConfirmModal.activeSelf) {
				OnConfirmModalCloseClick();
			} else if (SuccessModal.activeSelf) {
				OnSuccessOkClick();
			}
		}
	}

	/// <summary>
	/// Gives keyboard or gamepad focus to the first Selectable whose navigation is enabled. If none
	/// has navigation, the selection is left unchanged.
	/// </summary>
	static void SelectDefault () {
		Selectable[] uis = UnityEngine.Object.FindObjectsOfType<Selectable>();
		foreach (Selectable ui in uis) {
			if (ui.navigation.mode != Navigation.Mode.None) {
				EventSystem.current.SetSelectedGameObject (ui.gameObject);
				break;
			}
		}
	}
	
	/// <summary>
	/// Searches inactive children too, which GameObject.Find cannot do. Returns the first child
	/// with a matching name, or null.
	/// </summary>
	static GameObject FindRectUA (GameObject parent, string name)
	{
		RectTransform[] transforms = parent.GetComponentsInChildren<RectTransform>(true);
		foreach (RectTransform t in transforms) if (t.name == name) return t.gameObject;
		return null;
	}

	static public void initialize () {
		EncryptedPrefs.SetDefaultInt ("credits", initialCredits);
		string publicKey = "PUBLIK_KEY!";
		#region @@@
		publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		#endregion
		GoogleIAB.init(publicKey);
		
		// Removing each handler before adding it keeps repeated initialize calls from subscribing
		// twice. Removing a handler that was never added does nothing.
		GoogleIABManager.purchaseSucceededEvent -= new Action<GooglePurchase> (GoogleIABManager_purchaseSucceededEvent);
		GoogleIABManager.purchaseFailedEvent -= new Action<string, int> (GoogleIABManager_purchaseFailedEvent);
		GoogleIABManager.consumePurchaseFailedEvent -= new Action<string> (GoogleIABManager_consumePurchaseFailedEvent);
		GoogleIABManager.consumePurchaseSucceededEvent -= new Action<GooglePurchase> (GoogleIABManager_consumePurchaseSucceededEvent);
		GoogleIABManager.purchaseSucceededEvent += new Action<GooglePurchase> (GoogleIABManager_purchaseSucceededEvent);
		GoogleIABManager.purchaseFailedEvent += new Action<string, int> (GoogleIABManager_purchaseFailedEvent);
		GoogleIABManager.consumePurchaseFailedEvent += new Action<string> (GoogleIABManager_consumePurchaseFailedEvent);
		GoogleIABManager.consumePurchaseSucceededEvent += new Action<GooglePurchase> (GoogleIABManager_consumePurchaseSucceededEvent);
		
		// The Canvas must be active to be found. The container may be inactive, and it is hidden
		// here either way.
		iapInstance = FindRectUA(GameObject.Find ("Canvas"), "IAPContainer");
		iapEconomy = iapInstance.GetComponent<Economy> ();
		iapInstance.SetActive (false);
		SelectDefault ();

		// Queries the store for the five product IDs sold or checked by this game.
		GoogleIAB.queryInventory (new string[]{
			"remove_ads",
			"unlock_level",
			"credits_1000",
			"credits_7000",
			"credits_15000"  
		});
	}

	static public int getCredits () {
		return EncryptedPrefs.GetInt ("credits", 0);
	}

	/// <summary>
	/// No bounds: a negative offset lowers the balance.
	/// </summary>
	static public void addCredits (int offset) {
		EncryptedPrefs.SetInt ("credits", EncryptedPrefs.GetInt ("credits", 0) + offset);
	}

	/// <summary>
	/// The balance never drops below 1. For example, 500 minus 500 stores max(0, 1) = 1, and 500
	/// minus 700 also stores 1.
	/// </summary>
	static public void consumeCredits (int offset) {
		EncryptedPrefs.SetInt ("credits", Mathf.Max(EncryptedPrefs.GetInt ("credits", 0) - offset, 1));
	}
	
	static public bool areAdsRemoved () {
		return EncryptedPrefs.GetBool ("remove_ads", false);
	}

	static public void disableAdsPermanently () {
		EncryptedPrefs.SetBool ("remove_ads", true);
	}
	
	static public bool isAircraftAvailable (string ID) {
		return EncryptedPrefs.GetBool ("aircraft:" + ID + ":available", false);
	}
	
	static public void unlockAircraft (string ID) {
		EncryptedPrefs.SetBool ("aircraft:" + ID + ":available", true);
	}

	static public bool isLevelAvailable (string ID) {
		return EncryptedPrefs.GetBool ("level:" + ID + ":available", false);
	}
	
	static public void unlockLevel (string ID) {
		EncryptedPrefs.SetBool ("level:" + ID + ":available", true);
	}
	
	/// <summary>
	/// Records the pending item and opens only the confirm modal; no credits are taken here. With
	/// 300 credits and a price of 1000, the text reads "You need 700 more credits" and the button
	/// reads PURCHASE.
	/// </summary>
	static public void buyItem (string name, string ID, int totalCredits, System.Action successCallback = null, System.Action failCallback = null) {
		SuccessCallback = successCallback;
		FailCallback = failCallback;
		itemName = name;
		itemID = ID;
		creditsRequired = totalCredits;

		int currentPlayerCredits = getCredits ();
		
		iapInstance.SetActive (true);
		iapEconomy.ConfirmModal.SetActive (true);
		iapEconomy.SuccessModal.SetActive (false);
		iapEconomy.PackagesModal.SetActive (false);
		
		// GameObject.Find sees only active objects, so this call has to come after ConfirmModal is
		// activated.
		EventSystem.current.SetSelectedGameObject (GameObject.Find ("ConfirmButton"));
		
		if (currentPlayerCredits >= creditsRequired) {
			iapEconomy.ConfirmText.GetComponent<Text> ().text = "Acquire " + name + " for " + totalCredits + " credits?";
			iapEconomy.ConfirmButton.GetComponentInChildren<Text> ().text = "CONFIRM";
		} else {
			iapEconomy.ConfirmText.GetComponent<Text> ().text = "You need " + (creditsRequired - currentPlayerCredits) + " more credits for " + name + ".";
			iapEconomy.ConfirmButton.GetComponentInChildren<Text> ().text = "PURCHASE";
		}	
	}

	/// <summary>
	/// Runs after a credit pack is added. If the balance now covers the price, it deducts, shows
	/// success and fires SuccessCallback. Otherwise it reopens the confirm modal with the new
	/// shortfall, using the saved item and callbacks.
	/// </summary>
	static void restartBuyItem () {
		int currentPlayerCredits = getCredits ();
		
		if (currentPlayerCredits >= creditsRequired) {
			iapInstance.SetActive (true);
			iapEconomy.ConfirmModal.SetActive (false);
			iapEconomy.SuccessModal.SetActive (true);
			iapEconomy.PackagesModal.SetActive (false);
			
			EventSystem.current.SetSelectedGameObject (GameObject.Find ("SuccessConfirmButton"));
			
			iapEconomy.SuccessText.GetComponent<Text> ().text = "Success!\nEnjoy your new " + itemName + ".";
			consumeCredits (creditsRequired);
			if (SuccessCallback != null) {
				SuccessCallback ();
			}
		} else {
			buyItem (itemName, itemID, creditsRequired, SuccessCallback, FailCallback);
		}
	}
	
	/// <summary>
	/// Checks the balance again instead of trusting the button label. If the balance is enough, it
	/// deducts, calls back and switches to success. If not, it opens the packages modal over the
	/// still-active confirm modal and shows the shortfall in the footer.
	/// </summary>
	public void OnConfirmClick () {
		SfxManager.Play ("ClickMetallic");
		
		int currentPlayerCredits = getCredits ();
		
		if (currentPlayerCredits >= creditsRequired) {
			consumeCredits (creditsRequired);
			if (SuccessCallback != null) {
				SuccessCallback ();
			}
			iapInstance.SetActive (true);
			iapEconomy.ConfirmModal.SetActive (false);
			iapEconomy.SuccessModal.SetActive (true);
			iapEconomy.PackagesModal.SetActive (false);
			EventSystem.current.SetSelectedGameObject (GameObject.Find ("SuccessConfirmButton"));
			iapEconomy.SuccessText.GetComponent<Text> ().text = "Success!\nEnjoy your new " + itemName + ".";
		} else {
			iapInstance.SetActive (true);
			iapEconomy.PackagesModal.SetActive (true);
			// Focus starts on the largest pack.
			EventSystem.current.SetSelectedGameObject (GameObject.Find ("credits15000"));
			iapEconomy.PackagesFooter.GetComponent<Text> ().text = "You need " + (creditsRequired - currentPlayerCredits) + " credits for your purchase";
		}
	}

	/// <summary>
	/// Closing the confirm modal counts as declining the item, so FailCallback fires and the whole
	/// container hides.
	/// </summary>
	public void OnConfirmModalCloseClick () {
		SfxManager.Play ("ClickMetallic");
		
		iapInstance.SetActive (false);
		if (FailCallback != null) {
			FailCallback ();
		}
		SelectDefault ();
	}

	/// <summary>
	/// No callback here, since SuccessCallback already fired when the credits were deducted.
	/// </summary>
	public void OnSuccessOkClick () {
		SfxManager.Play ("ClickMetallic");
		
		iapInstance.SetActive (false);
		SelectDefault ();
	}
	
	/// <summary>
	/// No fail callback is passed, so a failed purchase or consume leaves the packages modal open
	/// and changes nothing.
	/// </summary>
	public void OnCredits1000 () {
		BuyAndConsumeSpecific ("credits_1000", "Buy 1000 credits.", delegate {
			addCredits (1000);
			restartBuyItem ();
			
			Debug.Log("Got ya all some 1 grand!");
		});
	}
	
	public void OnCredits7000 () {
		BuyAndConsumeSpecific ("credits_7000", "Buy 7000 credits.", delegate {
			addCredits (7000);
			restartBuyItem ();
			
			Debug.Log("Got ya all some 7 grands!");
		});
	}

	public void OnCredits15000 () {
		BuyAndConsumeSpecific ("credits_15000", "Buy 15000 credits.", delegate {
			addCredits (15000);
			restartBuyItem ();
			
			Debug.Log("Got ya all some 15 grands!");
		});
	}

	/// <summary>
	/// Hides only the packages modal. The container and the confirm modal stay visible.
	/// </summary>
	public void OnPackagesCloseClick () {
		SfxManager.Play ("ClickMetallic");

		iapEconomy.PackagesModal.SetActive (false);
		SelectDefault ();
	}

	static public void BuySpecific (string productID, string payload, System.Action successCallback = null, System.Action failCallback = null) {
		PurchaseSuccessCallback = successCallback;
		PurchaseFailCallback = failCallback;
		#region @@@
		GoogleIAB.purchaseProduct (productID, payload);
		#endregion
	}
	
	/// <summary>
	/// payload is accepted but not passed to consumeProduct.
	/// </summary>
	static public void ConsumeSpecific (string productID, string payload, System.Action successCallback = null, System.Action failCallback = null) {
		ConsumeSuccessCallback = successCallback;
		ConsumeFailCallback = failCallback;
		#region @@@
		GoogleIAB.consumeProduct (productID);
		#endregion
	}

	/// <summary>
	/// A failure with code 7 is routed to the purchase success callback, so the product still gets
	/// consumed and credited. Any other code goes to the fail callback. arg1 is unused.
	/// </summary>
	static void GoogleIABManager_purchaseFailedEvent (string arg1, int arg2) {
		if (arg2 == 7) {
			if (PurchaseSuccessCallback != null) {
				PurchaseSuccessCallback ();
			}
		} else if (PurchaseFailCallback != null) {
			PurchaseFailCallback ();
		}
	}
	
	static void GoogleIABManager_purchaseSucceededEvent (GooglePurchase obj) {
		if (PurchaseSuccessCallback != null) {
			PurchaseSuccessCallback ();
		}
		
		Debug.Log ("succeedP : " + obj.productId);
	}
	
	static void GoogleIABManager_consumePurchaseSucceededEvent (GooglePurchase obj) {
		if (ConsumeSuccessCallback != null) {
			ConsumeSuccessCallback ();
		}
		
		Debug.Log ("succeedC");
	}
	
	static void GoogleIABManager_consumePurchaseFailedEvent (string obj) {
		if (ConsumeFailCallback != null) {
			ConsumeFailCallback ();
		}
		Debug.Log ("failC : " + obj);
	}

	/// <summary>
	/// Chains the calls: a successful purchase starts a consume of the same product, and only a
	/// successful consume reaches successCallback. A failure at either step reaches failCallback.
	/// </summary>
	static public void BuyAndConsumeSpecific (string productID, string payload, System.Action successCallback = null, System.Action failCallback = null) {
		BuySpecific (productID, payload, delegate {
			Debug.Log("bought successfully.");
			ConsumeSpecific (productID, "Unlock a level", delegate {
				Debug.Log("consumed successfully.");
				if (successCallback != null) {
					successCallback ();
				}
			}, delegate {
				if (failCallback != null) {
					failCallback();
				}
			});
		}, failCallback);
	}
}
