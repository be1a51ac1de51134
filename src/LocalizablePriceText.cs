/*
 * Text mesh that shows a store product's localized price in place of its normal localized text,
 * reusing the base class's font sizing and line spacing.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(TextMesh))]
[RequireComponent(typeof(MeshRenderer))]
public class LocalizablePriceText : LocalizableText {

	public string storeProductId;
	
	protected void Awake () {
	}

	protected void Start() {
		base.Start();

		// Runs only in play mode, since the component also executes in the editor.
		if (Application.isPlaying) {
			if (ColorZenGameEngine.Instance != null && ColorZenGameEngine.Instance.Store != null)
			{
				string localizedPrice = ColorZenGameEngine.Instance.Store.getLocalizedPriceOfItem(storeProductId);

				// An empty or null price leaves the base text as shown.
				if (!string.IsNullOrEmpty(localizedPrice))
				{
					updateTextDisplay (localizedPrice);
				} else {
					DebugUtils.LogError ("Retrieved localized price for " + storeProductId + " is empty string, defaulting to text");
				}
			}
		}
	}

	protected void updateTextDisplay( string formattedLocalizedPrice )
	{
		if (Application.isPlaying) {
			localizationManager =  ColorZenGameEngine.Instance.LocalizationManager;
			
			//handle our own font scaling
			int fontSize = GetFontSizeForDisplay(localizationManager.CurrentLanguage);
			SetText(formattedLocalizedPrice, fontSize);
			
			//handle line spacing
			updateLineSpacing(localizationManager.CurrentLanguage);
		}
	}
}
