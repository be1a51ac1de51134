/*
 * Recolours scene shapes from one palette index to another, along with the ShapeManager's win
 * colour and a matching camera background. Palette colours are copied from the PalettePrefabScript
 * on PaletteManager's palette prefab into a fixed 10-entry array. Each shape's palette index is
 * read from the first run of digits in its material name, while a name containing
 * "PaletteMatDebug" maps to REF_debugColorIndex (99), shown as magenta. The ChangeColorButton
 * entry point syncs the prefab and palette, validates both indices, then swaps materials, the win
 * colour and the background. The PaletteManager and ShapeManager it needs are looked up on this
 * same GameObject.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;


public class ChangeShapeColorsManager : MonoBehaviour
{
    public const int DO_NOT_TOUCH_NUM_COLORS_IN_PALETTE = 10;
    public int fromColorIndex = -1;
    public int toColorIndex = -1;
    public int REF_debugColorIndex = 99;

    private GameObject palettePrefab;
    private Material shapesAndWallsMaterial;
    /// <summary>
    /// Entries are filled only by syncColorDisplay; until then every entry is the default all-zero
    /// Color.
    /// </summary>
    private Color[] colorPalette = new Color[DO_NOT_TOUCH_NUM_COLORS_IN_PALETTE];


    private void Awake()
    {
        return;
    }

    private void Start()
    {
        return;
    }

    public void syncPalettePrefabAgainPaletteManager()
    {
        GameObject paletteManagerObject = gameObject.GetComponent<PaletteManager>().palettePrefab; //should grab a reference to the prefab
        palettePrefab = paletteManagerObject;
    }

    public void ChangeColorButton()
    {
        syncPalettePrefabAgainPaletteManager();

        syncColorDisplay();

        // Indices must be set, meaning not -1, and be either 0–9 or the debug index 99; for
        // example, 12 is rejected and 99 is accepted.
        if(fromColorIndex == -1 || toColorIndex == -1 || (fromColorIndex >= DO_NOT_TOUCH_NUM_COLORS_IN_PALETTE && fromColorIndex != REF_debugColorIndex) || (toColorIndex >= DO_NOT_TOUCH_NUM_COLORS_IN_PALETTE && toColorIndex != REF_debugColorIndex))
        {
            Debug.Log("Change color button fail,  : " + fromColorIndex + " : " + toColorIndex);
            return;
        }
        
        updateShapesColors(fromColorIndex, toColorIndex);
        updateWinColor(fromColorIndex, toColorIndex);

        Color fromColor = getPaletteColorByIndex(fromColorIndex);
        Color toColor = getPaletteColorByIndex(toColorIndex);
        // The background follows only when it exactly equals the old palette colour.
        if(Camera.mainCamera.backgroundColor == fromColor)
        {
            Camera.mainCamera.backgroundColor = toColor;
        }

    }

    public void updateWinColor(int fromColorIndex, int toColorIndex)
    {
        ShapeManager associatedShapeManager = getAssociatedShapeManager();
        int winIndex = associatedShapeManager.winColorIndex;
        // The win colour moves only if it used the source index, and PaletteManager's buttons are
        // then resynced to show it.
        if(winIndex == fromColorIndex)
        {
            Debug.Log("Updating win color index : " + fromColorIndex + "  to  " + toColorIndex);
            associatedShapeManager.winColorIndex = toColorIndex;
            Color toColor = getPaletteColorByIndex(toColorIndex);
            associatedShapeManager.SyncWinColor(toColor);
            gameObject.GetComponent<PaletteManager>().ButtonPaletteSync();
            
        }
    }

    public ShapeManager getAssociatedShapeManager()
    {
        return gameObject.GetComponent<ShapeManager>();
    }

    public void updateShapesColors(int fromColorIndex, int toColorIndex)
    {
        syncColorDisplay();
        // Shapes already on the target index are moved to the debug slot first, so they stay
        // distinguishable: swapping 2 to 5 turns shapes on 5 magenta and then moves shapes on 2 to
        // 5.
        changeShapesFromColorToColor(toColorIndex, REF_debugColorIndex);
        changeShapesFromColorToColor(fromColorIndex, toColorIndex);
    }

    public void changeShapesFromColorToColor(int fromColorIndex, int toColorIndex)
    {
        Debug.Log("Trying to change : " + fromColorIndex + " : " + toColorIndex);
        Shape[] shapes = (Shape[])FindObjectsOfType(typeof(Shape));
        foreach (Shape shape in shapes)
        {
            Material material = shape.getChildRenderer().material;
            string materialName = material.name;
            int currentColorIndex = -1;
            // The debug material name contains no digits, so it is recognised by name before the
            // digit parse is tried.
            if (materialName.Contains("PaletteMatDebug"))
            {
                currentColorIndex = REF_debugColorIndex;
            }
            else
            {
                // Takes the first digit run, so "PaletteMat3" yields 3 even if text follows the
                // number.
                Regex r = new Regex(@"\d+");
                Match m = r.Match(materialName);
                string matchedString = m.ToString();
                try
                {
                    // When no digits are found, Convert.ToInt32 throws on the empty string; the
                    // error is logged and the index stays -1, which matches no index
                    // ChangeColorButton accepts.
                    currentColorIndex = Convert.ToInt32(matchedString);
                } 
                catch (Exception e)
                {
                    debugColorSwapError("swapColorsOnShapesManager FormatException : " + e + " : " + matchedString);
                }
            }
            
            if (currentColorIndex == fromColorIndex)
            {
                Debug.Log("Swapping "+ shape.getName() + " from : " + fromColorIndex + " to " + toColorIndex);
                
                string colorString = "PaletteMat" + toColorIndex;
                if(toColorIndex == REF_debugColorIndex)
                {
                    colorString = "PaletteMatDebug";
                }
                // Materials are loaded by name from Resources/BasicPalettes, following the same
                // "PaletteMat" + index naming that the parse above reads back.
                Material newMaterial = Resources.Load("BasicPalettes/"+colorString, typeof(Material)) as Material;
                if (newMaterial == null)
                {
                    Debug.LogError("Couldn't load material : " + colorString);
                }
                else
                {
                    // The colour is set on the loaded material before assignment, so it shows the
                    // current palette entry rather than whatever the asset held.
                    if(toColorIndex == REF_debugColorIndex)
                    {
                        newMaterial.color = Color.magenta;
                    }
                    else
                    {
                        newMaterial.color = colorPalette[toColorIndex];
                    }
                    shape.getChildRenderer().material = newMaterial;
                }
            }
        }
    }

    public void syncSceneShapesToNewPaletteColors()
    {
        Shape[] shapes = (Shape[])FindObjectsOfType(typeof(Shape));
        foreach (Shape shape in shapes)
        {
            syncShapeMaterialColorToPaletteColor(shape);
        }
    }

    /// <summary>
    /// Only the colour is refreshed; the material assigned to the shape stays the same.
    /// </summary>
    private void syncShapeMaterialColorToPaletteColor(Shape kShape)
    {
        Color newColor = getPaletteColorByMaterial(kShape.getChildRenderer().material);
        kShape.getChildRenderer().material.color = newColor; 
    }
    
    private Color getPaletteColorByMaterial(Material kMat)
    {
        string materialName = kMat.name;
        Regex r = new Regex(@"\d+");
        Match m = r.Match(materialName);
        string matchedString = m.ToString();
        int materialPaletteIndex = -1;
        try
        {
            // A failed parse leaves -1, which getPaletteColorByIndex treats as invalid, logging an
            // error and returning magenta.
            materialPaletteIndex = Convert.ToInt32(matchedString);
        } 
        catch (Exception e)
        {
            debugColorSwapError("getPaletteColorByMaterial FormatException : " + e + " : " + matchedString);
        }

        return getPaletteColorByIndex(materialPaletteIndex);
    }


    public void syncColorDisplay()
    {
        // palettePrefab is set by syncPalettePrefabAgainPaletteManager, so that call has to come
        // first, as ChangeColorButton does.
        PalettePrefabScript palettePrefabScript = palettePrefab.GetComponent<PalettePrefabScript>();
        if (palettePrefabScript == null)
        {
            debugColorSwapError("syncColorDisplay : Could not find palette prefab script for syncing palette");
            return;
        }
        
        // Copies the first 10 entries, so the prefab's palette needs at least that many.
        for (int i = 0; i < colorPalette.Length; i++)
        {
            colorPalette[i] = palettePrefabScript.colorPalette[i];
        }
        
    }

    private Color getPaletteColorByIndex(int index)
    {
        // The debug index stands for magenta, the colour its material is given.
        if (index == REF_debugColorIndex)
        {
            return Color.magenta;
        }
        // Indices outside 0–9, including the -1 left by a failed parse, are logged and drawn as
        // magenta.
        if (index < 0 || index >= colorPalette.Length)
        {
            debugColorSwapError("getPaletteColorByIndex : Invalid index : " + index);
            return Color.magenta;
        }
        return colorPalette[index];
    }

    public void debugColorSwap(string message)
    {
   
    }

    public void debugColorSwapError(string message)
    {
        // The "CS!:" prefix marks colour-swap errors in the log.
        Debug.LogError("CS!: " + message);
    }


}
