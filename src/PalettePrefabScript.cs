/*
 * Holds the ten palette colors and a default background color.
 */
using UnityEngine;

public class PalettePrefabScript : MonoBehaviour {

    public Color[] colorPalette = new Color[PaletteManager.DO_NOT_TOUCH_NUM_COLORS_IN_PALETTE];
    public Color        defaultBackground = Color.black;
}
