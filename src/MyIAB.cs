/*
 * Handles in-app purchases through OpenIAB, with one non-consumable product (Product1) and
 * consumables in Product2 to Product5. Awake subscribes to the billing events, and OnDestroy
 * unsubscribes them and unbinds the service. Init configures the stores and starts binding. Once
 * billing is supported, the inventory is queried: an owned Product1 is replayed as a purchase and
 * leftover consumables are consumed. Purchases and consumptions both end in OnUserBoughtItem with
 * a product number.
 */
using System.Collections.Generic;
using UnityEngine;
using OnePF;

public class MyIAB : MonoBehaviour {
  public struct MyProduct
  {
    public string Title;
    public string Price;
    public int	Value;
  }
  /// <summary>
  /// Becomes true only when billingSupportedEvent fires, not when Init is called, so Init runs
  /// OpenIAB.init again if it is called before the store answers.
  /// </summary>
  public bool isInitialized;

  public delegate void MyIABInitialized();
   public static event MyIABInitialized OnMyIABInit;

  public delegate void UserBoughtItem(int ItemNum);
  public static event UserBoughtItem OnUserBoughtItem;
  private Inventory _inventory;
  
  public static bool Initialized;
  public static bool AutoStart;
  public string Product1;
  public string Product2;
  public string Product3;
  public string Product4;
  public string Product5;
  
  // called when instance is being destroyed. Useful for unsubscribing events.
  void OnDestroy(){
	OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
	OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
	OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
	OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
	OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
	OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
	OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
	OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

	OpenIAB.unbindService();
  }

  // called at instance awake.
  void Awake(){
	OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
	OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
	OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
	OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
	OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
	OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
	OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
	OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

	// AutoStart is forced false unless DORVANEX is already awake, so billing then waits for an
	// explicit Init.
	if(!DORVANEX.isAwake)
		AutoStart = false;
	Initialized = true;
  }
  // called on creation of instance
  void Start(){
	isInitialized = false;
    Product1 = "No Ads";
	// The same store SKU is mapped for all three stores under the name assigned just above, which
	// is the name that queries and purchases use.
	OpenIAB.mapSku(Product1, OpenIAB_Android.STORE_GOOGLE, "firehero_noads");
	OpenIAB.mapSku(Product1, OpenIAB_Android.STORE_AMAZON, "firehero_noads");
	OpenIAB.mapSku(Product1, OpenIAB_Android.STORE_SAMSUNG, "firehero_noads");

    if(AutoStart)
      Init();
	MyTools.Log("MyIAB Class Initialized!");


  }
  
  public void Init(){
    if(!isInitialized)
    {
	  MyTools.Log("Initializing IAB");
      //Your key, put your key here.. all of it.
      string key = "YOUR_BASE64_PUBLIC_KEY";
      Options options = new Options();
      // Timeouts are in milliseconds: 20 seconds for the inventory check and 10 for store
      // discovery.
      options.checkInventoryTimeoutMs = 20000;
      options.discoveryTimeoutMs = 10000;
      options.checkInventory = true;
      options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
      options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
      options.availableStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE, OpenIAB_Android.STORE_AMAZON, OpenIAB_Android.STORE_SAMSUNG };
      // Only the Google store receives a verification key.
      options.storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, key } };
      options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
      OpenIAB.init(options);	
		OpenIAB.enableDebugLogging(false);//Only during testing
      

    }
	else{
		MyTools.Log("MyIAB Initialized already!");
	}
  }
  
	// Billing is supported. Restore old user purchases
	void billingSupportedEvent() {
		isInitialized = true;
		MyTools.Log("In-App Billing successfully initialized!");
		if(OnMyIABInit != null)
		  OnMyIABInit();
		// Querying here lets purchases the store already holds be restored through
		// queryInventorySucceededEvent.
		QueryInventory();

	}
	
	void QueryInventory(){
		MyTools.Log ("Checking current inventory!");
		// Only Product1 is passed as a SKU; ConsumeItem later looks for Product2 to Product5 in
		// the same returned inventory.
		OpenIAB.queryInventory (new[]{Product1});
	}
  
	void billingNotSupportedEvent(string error) {
		MyTools.Log("billingNotSupportedEvent: " + error);
		MyEventManager.TriggerShowMessage ("STORE ERROR!");

	}
	
	void queryInventorySucceededEvent(Inventory inventory) {
		MyTools.Log("queryInventorySucceededEvent: " + inventory);
		if(inventory != null){
			MyTools.Log(inventory.ToString());
			_inventory = inventory;
			if (_inventory.HasPurchase(Product1)){
				// Replaying the purchase raises OnUserBoughtItem(1), so listeners apply the owned
				// product as if it were just bought; the message shows on each successful query
				// while the product is owned.
				purchaseSucceededEvent(_inventory.GetPurchase(Product1));
				MyEventManager.TriggerShowMessage ("PURCHASE RESTORED!");
			}
			// Consumables that were bought but not yet consumed are consumed now, and each success
			// then raises OnUserBoughtItem with its number.
			ConsumeItem();

		}else{
			MyTools.Log ("Nothing on User Inventory!");
		}
	}

	void queryInventoryFailedEvent(string error) {
		MyTools.Log("queryInventoryFailedEvent: " + error);
	}

	void purchaseSucceededEvent(Purchase purchase) {
		MyTools.Log("purchaseSucceededEvent: " + purchase);

		// Any SKU other than Product1 is treated as consumable, and its reward waits for
		// consumePurchaseSucceededEvent; a consume that does not complete is retried by
		// ConsumeItem on the next inventory query.
		if (purchase.Sku != Product1)
		{
			//Consume bought item
			OpenIAB.consumeProduct(purchase);
		}
		else
		{
		 MyTools.Log("Successfully bought no ads product");
		 if(OnUserBoughtItem != null)
		    OnUserBoughtItem(1);
		}
		
	}

	void purchaseFailedEvent(int errorCode, string errorMessage) {
		MyTools.Log("purchaseFailedEvent: " + errorMessage);
	}

	void consumePurchaseSucceededEvent(Purchase purchase){
		MyTools.Log("consumePurchaseSucceededEvent: " + purchase);
		// Stays 0 when the SKU matches none of Product2 to Product5, and OnUserBoughtItem(0) is
		// still raised.
		int ProdNum = 0;
		if(purchase.Sku == Product2){
		    ProdNum = 2;
		}
		else if(purchase.Sku == Product3){
		    ProdNum = 3;
		}
		else if(purchase.Sku == Product4){
		    ProdNum = 4;
		}
		else if(purchase.Sku == Product5){
		    ProdNum = 5;
		}

		if(OnUserBoughtItem != null)
		    OnUserBoughtItem(ProdNum);
	}
  
	void consumePurchaseFailedEvent(string error) {
		MyTools.Log("consumePurchaseFailedEvent: " + error);
	}

  public void BuyItem(int prod){
		// CheckItem can be true only for product 1, and only after an inventory query; otherwise
		// the purchase flow starts, and numbers outside 1 to 5 do nothing.
		if(!CheckItem(prod)){
			switch(prod){
			case 1:
			   OpenIAB.purchaseProduct(Product1);
			   break;
			case 2:
			   OpenIAB.purchaseProduct(Product2);
			   break;
			case 3:
				OpenIAB.purchaseProduct(Product3);
				break;
			case 4:
				OpenIAB.purchaseProduct(Product4);
				break;
			case 5:
				OpenIAB.purchaseProduct(Product5);
				break;
			default:
				break;
		 }

		}
		else{
			if(prod == 1){
				if(OnUserBoughtItem != null)
				   OnUserBoughtItem(prod);
			}
			else{ // Already has item saved waiting to be added to inventory
				ConsumeItem();
			}
		}// Check if item has already been bought!//
 }// Buy Items Saved!//
  
  bool CheckItem(int Item){
   if (_inventory != null)
   {
     switch (Item)
     {
       case 1:
				if (_inventory.HasPurchase(Product1)){ return true;
				}
				else { return false;
				}

       default:
         break;
     }
   }
   else
     return false;
   return false;
  }
  
	void ConsumeItem(){
		if(_inventory != null){
			  // Each owned consumable is consumed on its own, and the results arrive later through
			  // the consume events.
			  if (_inventory.HasPurchase(Product2)){OpenIAB.consumeProduct(_inventory.GetPurchase(Product2));}
			  if (_inventory.HasPurchase(Product3)){OpenIAB.consumeProduct(_inventory.GetPurchase(Product3));}
			  if (_inventory.HasPurchase(Product4)){OpenIAB.consumeProduct(_inventory.GetPurchase(Product4));}
			  if (_inventory.HasPurchase(Product5)){OpenIAB.consumeProduct(_inventory.GetPurchase(Product5));}
	  
		}
		MyTools.Log ("Finish checking consumable items!");
	}
  

	void OnLevelWasLoaded(int num){
	  if(Application.loadedLevelName != "SplashScreen" && !isInitialized){
	  }
	}// Level Loaded Event//
  
}
