/*
 * Offers a bundle in place of the single product whose id is passed to the constructor. ShowDialog
 * subscribes to every LocalizableText in the dialog so each can fill in its placeholders once its
 * text is ready. It also gives that product id to the decline button, and starts an engine
 * coroutine that plays the looping animation two seconds later. HasSeenBundleOffer is a separate
 * static check, backed by player data, that marks the offer as seen the first time it is called.
 */
using UnityEngine;
using System.Collections;
using Belvono.Utilities.Extensions;
using DaltaRa.Unity.Ext;

public class BundleOfferDialog : BaseDialogController {

	
	#region Private Data
	private const string DIALOG_PREFAB_NAME = "BundlePackOfferDialog";

	private const string BUNDLE_OFFER_SEEN_KEY = "HAS_SEEN_BUNDLE_OFFER";

	//handle specific animations
	private const string LOOP_GAME_OBJ_NAME = "BundlePackLoopingAnimation",
							DECLINE_BUNDLE_OBJ_NAME = "BuyOnePackButton",
							LOOP_ANIMATION_NAME = "BundlePackOfferDialogLoopingAnim";
	private string packPurchaseInterrupted = null;
	#endregion


	#region Unity Lifecycle
	public BundleOfferDialog(string _packIdPurchaseInterrupted) : base(DIALOG_PREFAB_NAME) {
		// The flag is true only when the loaded scene's name contains a hyphen, as level scenes
		// such as "1-3" do.
		shouldAddOrientationManager = Application.loadedLevelName.Contains("-");
		packPurchaseInterrupted = _packIdPurchaseInterrupted;
	}
	#endregion
	
	
	#region Public/Interface Implementation
	public override void ShowDialog() {
		base.ShowDialog();
		foreach (LocalizableText localizableText in dialogObject.GetComponentsInChildren<LocalizableText>()) {
			localizableText.OnLocalizedTextReady += this.HandleOnLocalizedTextReady;
		}
		foreach(tk2dButton tkButton in dialogObject.GetComponentsInChildren<tk2dButton>())
		{
			if(tkButton.name == DECLINE_BUNDLE_OBJ_NAME)
			{
				// The button named DECLINE_BUNDLE_OBJ_NAME is cast to CZStoreButton and given the
				// product id passed to the constructor as its productName.
				CZStoreButton myButton = tkButton as CZStoreButton;
				myButton.productName = packPurchaseInterrupted;
			}
		}
		
		// The class is created with a constructor rather than attached as a component, so it runs
		// its coroutine on the engine instance.
		ColorZenGameEngine.Instance.StartCoroutine(DelayStartLoopAnim());
	}

	private void HandleOnLocalizedTextReady(object sender, System.EventArgs e) {
		// Every text gets the pack name and both bundle counts, but its price depends on the
		// object's name. "OriginalPackBuyNowButtonText" gets the localized price of the passed
		// product, "BundlePackBuyNowButtonText" the bundle's localized price, and
		// "BundlePackBuyNowValueAmountText" the bundle's OriginalCost.
		LocalizableText changedText = sender as LocalizableText;
		if (changedText != null) {
			//update text as necessary
			LevelStore store = ColorZenGameEngine.Instance.Store;
			// The store maps the product id to a pack id, and that pack id is what is shown for
			// #PACK_NAME#.
			string packNameReplacement = store.productIdToPackId[packPurchaseInterrupted];
			changedText.updateReplacementValue("#PACK_NAME#", packNameReplacement);
			changedText.updateReplacementValue("#PACK_COUNT#", LevelStore.CurrentBundle.PackCount.ToString());
			changedText.updateReplacementValue("#LEVEL_COUNT#", LevelStore.CurrentBundle.LevelCount.ToString());
			// Texts whose names match none of the three branches below get XXPRICEXX replaced with
			// this empty string.
			string costReplacement = string.Empty;
			//decide which cost to use
			//Original - use cost as shown on previous store/shop screen
			if(changedText.gameObject.name == "OriginalPackBuyNowButtonText"){
				costReplacement = store.getLocalizedPriceOfItem(packPurchaseInterrupted);
			}
			else if(changedText.gameObject.name == "BundlePackBuyNowButtonText"){
				//Bundle - use cost of bundling
				costReplacement = store.getLocalizedPriceOfItem(LevelStore.CurrentBundle);
			}
			else if(changedText.gameObject.name == "BundlePackBuyNowValueAmountText") {
				costReplacement = LevelStore.CurrentBundle.OriginalCost;
			}
			changedText.updateReplacementValue("XXPRICEXX", costReplacement);
		}
	}
	#endregion
	
	
	#region Public Methods
	public static bool HasSeenBundleOffer() {
		// The check also writes to player data. The first call finds 0, stores 1 and returns
		// false, so every later call returns true, even if the dialog was never shown.
		bool hasSeen = true;
		
		if (CZPlayerData.GetInt(BUNDLE_OFFER_SEEN_KEY) == 0) {
			hasSeen = false;
			CZPlayerData.SetInt(BUNDLE_OFFER_SEEN_KEY, 1);
		}
		
		return hasSeen;
	}
	#endregion

	#region Private/Custom Methods

	private IEnumerator DelayStartLoopAnim()
	{
		yield return new WaitForSeconds(2f);
		// The dialog may have been hidden during the two-second wait, so the animation is skipped
		// when dialogObject is null by then or the named child or its Animation is missing.
		if(dialogObject != null)
		{
			//Get animation object by name
			Transform animatedObjTrans = dialogObject.transform.FindChildRecursive(LOOP_GAME_OBJ_NAME);
			if(animatedObjTrans != null)
			{
				GameObject animatedObj = animatedObjTrans.gameObject;
				//get animation component
				Animation animController = animatedObj.GetComponent<Animation>();
				if(animController != null)
				{
					//call playing of animation with name
					animController.Play(LOOP_ANIMATION_NAME);
				}
			}
		}
	}

	#endregion
}
