/*
 * Keeps a TextMesh showing the localized string for stringId, tinted with fontColor through its
 * own material copy. Start finds the TextMesh and builds the material. In play mode only, it then
 * gets the shared localization manager, fills in the text and sets line spacing, and finally
 * raises OnLocalizedTextReady. Font size and line spacing each prefer a per-language override on
 * this component and otherwise fall back to the localization manager's values. Update reapplies
 * the colour every frame and reloads the text when refreshEveryFrame is set or a new replacement
 * value has been queued.
 */
using UnityEngine;
using System;

/// <summary>
/// Start and Update also run in the editor. The Application.isPlaying check means edit mode only
/// gets the material and colour, not localized text.
/// </summary>
[ExecuteInEditMode()]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(TextMesh))]
public class LocalizableText : MonoBehaviour
{
    public string stringId;
    public bool refreshEveryFrame;
    public Color fontColor = Color.white; //setting this to a val will overwrite the material of the text mesh
    /// <summary>
    /// This is the base that the customFontScaling factors multiply. It is also the default passed
    /// to the manager's per-string font size lookup.
    /// </summary>
    public int baseFontSize;
    
    public CustomizedFontScaling customFontScaling = new CustomizedFontScaling();
    public CustomizedLineSpacing customLineSpacing = new CustomizedLineSpacing();
    
    [HideInInspector()]
    public SystemLanguage debugLanguage = SystemLanguage.English;
    
    private TextMesh displayedFont;
    /// <summary>
    /// Passed to GetTextForStringId on every reload. It starts empty until
    /// updateReplacementValueForText sets it.
    /// </summary>
    private string valueReplacementString = string.Empty;
    protected LocalizationManager localizationManager;
	/// <summary>
	/// Set by updateReplacementValueForText and cleared by Update after a single reload.
	/// </summary>
	private bool forceRefreshOfDisplay;
    
    public int DefaultFontSize { get { return baseFontSize; } }  
    public TextMesh DisplayedFont { 
        get { return displayedFont; } 
        set{ displayedFont = value; }
    }
    protected void Start()
    {
        displayedFont = GetComponent<TextMesh>();
        InitializeFontMesh();
        if (Application.isPlaying)
        {
            // The manager must be assigned before PopulateLocalizedText, which does nothing while
            // it is null.
            localizationManager = ColorZenGameEngine.Instance.LocalizationManager;
            PopulateLocalizedText();
            updateLineSpacing(localizationManager.CurrentLanguage);
        }
        // Raised in edit mode as well, once the material is set up.
        if (OnLocalizedTextReady != null)
		    OnLocalizedTextReady(this, EventArgs.Empty);
    }
    //called in Start:
    protected void InitializeFontMesh()
    {
        // The copy keeps the shader and colour changes off the font's own material asset. Only
        // this renderer gets the new material.
        Material textMaterial = (Material)Instantiate(displayedFont.font.material);
        Texture textTexture = displayedFont.font.material.mainTexture;
        textMaterial.shader = Shader.Find("GUI/Text Shader");
        textMaterial.SetTexture("_MainTex", textTexture);
        textMaterial.SetColor("_Color", fontColor);
        renderer.sharedMaterial = textMaterial;
    }

    protected void Update()
    {
        // Reapplied every frame, so colour changes made at runtime or in the inspector show up at
        // once.
        renderer.sharedMaterial.color = fontColor;
        if (refreshEveryFrame || forceRefreshOfDisplay)
        {
            PopulateLocalizedText();
            forceRefreshOfDisplay = false;
        }
    }
    public void SetText(string text, int fontSize)
    {
        if (displayedFont == null)
        {
            displayedFont = GetComponent<TextMesh>();
        }
        if (displayedFont != null)
        {
            // A negative size keeps the mesh's current font size and changes only the text.
            if (fontSize > -1)
                displayedFont.fontSize = fontSize;
            displayedFont.text = text;
        }
    }

    /// <summary>
    /// With no manager yet, builds and initializes a temporary LocalizationManager for the given
    /// language. A custom size wins whenever it is not -1. For example, an English factor of 1.5
    /// with baseFontSize 40 gives 60.
    /// </summary>
    public int GetFontSizeForDisplay(SystemLanguage language)
    {
        int fontSize = -1;
        LocalizationManager lm;
        if (localizationManager != null)
        {
            lm = localizationManager;
        }
        else
        {
            lm = new LocalizationManager(language);
            lm.Initialize();
        }
        if (getCustomFontSizeForDisplay(language) != -1)
        {
            fontSize = getCustomFontSizeForDisplay(language);
        }
        else
        {
            fontSize = lm.GetFontSizeForStringId(stringId, DefaultFontSize);
        }
        return fontSize;
    }
    public void updateLineSpacing(SystemLanguage language)
    {
        float lineSpacing;
        LocalizationManager lm;
        if (localizationManager != null)
        {
            lm = localizationManager;
        }
        else
        {
            lm = new LocalizationManager(language);
            lm.Initialize();
        }
        // The override is looked up by the manager's current language. The argument only chooses
        // the language of a temporary manager.
        lineSpacing = getCustomLineSpacingForDisplay(lm.CurrentLanguage);
        //if there were no custom line spacing values, get the spacing for the selected language from the global file:
        if (lineSpacing <= 0)
        {
            lineSpacing = lm.GetGlobalLineSpacingForLanguage(lm.CurrentLanguage);
        }
		DisplayedFont.lineSpacing = lineSpacing;
    }

    /// <summary>
    /// Returns -1 unless the language has a positive scaling factor. The factor times baseFontSize
    /// is truncated to an int, so 0.85 × 30 = 25.5 gives 25. Unlisted languages log an error and
    /// return -1.
    /// </summary>
    public int getCustomFontSizeForDisplay(SystemLanguage language)
    {
        float customFontSizePercentage = -1;
        int customFontSize = -1;
        switch (language)
        {
            case SystemLanguage.Chinese:
                customFontSizePercentage = customFontScaling.Chinese;
                break;
            case SystemLanguage.Dutch:
                customFontSizePercentage = customFontScaling.Dutch;
                break;
            case SystemLanguage.English:
                customFontSizePercentage = customFontScaling.English;
                break;
            case SystemLanguage.French:
                customFontSizePercentage = customFontScaling.French;
                break;
            case SystemLanguage.German:
                customFontSizePercentage = customFontScaling.German;
                break;
            case SystemLanguage.Italian:
                customFontSizePercentage = customFontScaling.Italian;
                break;
            case SystemLanguage.Japanese:
                customFontSizePercentage = customFontScaling.Japanese;
                break;
            case SystemLanguage.Spanish:
                customFontSizePercentage = customFontScaling.Spanish;
                break;
            case SystemLanguage.Swedish:
                customFontSizePercentage = customFontScaling.Swedish;
                break;
            case SystemLanguage.Faroese:
				customFontSizePercentage = customFontScaling.Faroese;
                break;
            case SystemLanguage.Korean:
                customFontSizePercentage = customFontScaling.Korean;
                break;
            default:
                DebugUtils.LogError("getCustomFontSizeForDisplay : Could not find case for : " + language);
                break;
        }
        // A factor of zero or below means this language has no override.
        if (customFontSizePercentage > 0)
        {
            customFontSize = (int)(customFontSizePercentage * DefaultFontSize);
        }
        return customFontSize;
    }

    /// <summary>
    /// Returns the raw override with no scaling. Unlisted languages log an error and return -1.
    /// updateLineSpacing treats any value of zero or below as "use the global spacing".
    /// </summary>
    public float getCustomLineSpacingForDisplay(SystemLanguage language)
    {
        float customLineSpacing = -1;
        switch (language)
        {
            case SystemLanguage.Chinese:
                customLineSpacing = this.customLineSpacing.Chinese;
                break;
            case SystemLanguage.Dutch:
                customLineSpacing = this.customLineSpacing.Dutch;
                break;
            case SystemLanguage.English:
                customLineSpacing = this.customLineSpacing.English;
                break;
            case SystemLanguage.French:
                customLineSpacing = this.customLineSpacing.French;
                break;
            case SystemLanguage.German:
                customLineSpacing = this.customLineSpacing.German;
                break;
            case SystemLanguage.Italian:
                customLineSpacing = this.customLineSpacing.Italian;
                break;
            case SystemLanguage.Japanese:
                customLineSpacing = this.customLineSpacing.Japanese;
                break;
            case SystemLanguage.Spanish:
                customLineSpacing = this.customLineSpacing.Spanish;
                break;
            case SystemLanguage.Swedish:
                customLineSpacing = this.customLineSpacing.Swedish;
                break;
            case SystemLanguage.Faroese:
				customLineSpacing = this.customLineSpacing.Faroese;
                break;
            case SystemLanguage.Korean:
                customLineSpacing = this.customLineSpacing.Korean;
                break;
            default:
                DebugUtils.LogError("getCustomLineSpacingForDisplay : Could not find case for : " + language);
                break;
        }
        return customLineSpacing;
    }
    
    /// <summary>
    /// Does nothing in edit mode or before Start has set the manager in play mode.
    /// </summary>
    private void PopulateLocalizedText()
    {
        if (localizationManager != null)
        {
            string displayedString = localizationManager.GetTextForStringId(stringId, valueReplacementString);
            int fontSize = GetFontSizeForDisplay(localizationManager.CurrentLanguage);
            SetText(displayedString, fontSize);
        }
    }
    
    /// <summary>
    /// Edits the text on screen directly without storing the change. The next reload rebuilds the
    /// string and drops the change, which happens every frame when refreshEveryFrame is set.
    /// </summary>
    public void updateReplacementValue(string replacementId, string newStr)
    {
        DisplayedFont.text = DisplayedFont.text.Replace(replacementId, newStr);
    }
    
    /// <summary>
    /// The value is stored and sent to the manager during the next Update reload, so it survives
    /// later refreshes.
    /// </summary>
    public void updateReplacementValueForText(string newReplacementValue)
    {      
        valueReplacementString = newReplacementValue;
        forceRefreshOfDisplay = true;
    }

    /// <summary>
    /// Shows another string of the table from now on.
    /// </summary>
    public void SetStringId(string newStringId)
    {
        stringId = newStringId;
        PopulateLocalizedText();
    }

    /// <summary>
    /// Raised once, at the end of Start.
    /// </summary>
    public event EventHandler<System.EventArgs> OnLocalizedTextReady;
}
