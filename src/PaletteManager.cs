using UnityEngine;
using System;
using System.Text.RegularExpressions;
using Belvono.Utilities.Extensions;
using DaltaRa.Unity.Ext;

public class PaletteManager : MonoBehaviour
{
    [SerializeField]
    public GameObject palettePrefab;
    [SerializeField]
    public Color[] colorPalette = new Color[DO_NOT_TOUCH_NUM_COLORS_IN_PALETTE];
    [SerializeField]
    public AudioClip[] soundPallete = new AudioClip[DO_NOT_TOUCH_NUM_COLORS_IN_PALETTE];
    [SerializeField]
    public bool useDefaultBackground;

    private Material shapesAndWallsMaterial;
    
    public const int DO_NOT_TOUCH_NUM_COLORS_IN_PALETTE = 10;
    // Use this for initialization
    void Awake()
    {
        /// THE BELOW FUNCTIONS ARE RUNTIME AND REQUIRED AT RUNTIME
        checkForDebugPaletteMaterialAndYell();
        syncColorsToPalettePrefabRUNTIME();
        
    }
    //sync the win color on start
    void Start() {
        SyncWinColor();
    }

    // Checks if someone has left a scene shape with a debug palette mat on accident that WONT Update during run-time
    // It is not practical for them to check this live during run-time because they are often offscreen when testing.
    public void checkForDebugPaletteMaterialAndYell() {
        Shape[] shapes = (Shape[]) GameObject.FindObjectsOfType(typeof(Shape));

        foreach (Shape kShape in shapes) {
            if (kShape.getChildRenderer() == null) {
                Debug.LogError("Could not find child shape renderer for : " + kShape.name);
                continue;
            }
            if (kShape.getChildRenderer().material == null) {
                Debug.LogError("Could not find child shape renderer material for : " + kShape.name);
                continue;
            }
            Material currentMaterial = kShape.getChildRenderer().material;

            string matName = currentMaterial.name;
            if (matName.Contains("PaletteMatDebug")) {
                Debug.Log("STOP EVERYTHING !!!! : " + kShape.getName()  + " HAS A DEBUG PALETTE MATERIAL!!!!!", kShape);
                Debug.LogWarning("STOP EVERYTHING !!!! : " + kShape.getName()  + " HAS A DEBUG PALETTE MATERIAL!!!!!", kShape);
                Debug.LogError("STOP EVERYTHING !!!! : " + kShape.getName()  + " HAS A DEBUG PALETTE MATERIAL!!!!!", kShape);
            }

        }


    }

    // Update all in-scene shapes and walls to match the palette colors
    // This method should only be called at RUNTIME
    // This method ASSUMES that all material colors are already in sync with the scene Palette
    // This method assumes that any material with the word Mat will have a number somewhere in the name
    private void changeShapesMeshColor() {
        string shapesMatName = "ShapesAndWallsMaterial";
        shapesAndWallsMaterial = (Material) Resources.Load(shapesMatName, typeof(Material));
        if (shapesAndWallsMaterial == null) {
            debugPaletteError("Failed to load shapes and walls mat!");
            return;
        }

        Shape[] shapes = (Shape[]) GameObject.FindObjectsOfType(typeof(Shape));

        foreach (Shape kShape in shapes) {
            //compile a new material with a color based on the childColorIndex for that shape
            string matName = kShape.getChildRenderer().material.name;
            if (matName.Contains("PaletteMatDebug")) {
                continue;
            }
            Regex r = new Regex(@"\d+");
            Match m = r.Match(matName);
            string num = m.ToString();
            int index = -1;
            try {
                index = Convert.ToInt32(num);
            } catch (Exception e) {
                debugPaletteError("changeShapesMeshColor for " + kShape.getName() + "  FormatException : " + e + " : " + num + " : " + matName);
            }

            Color color = getPaletteColorByIndex(index);

                kShape.getChildRenderer().material = shapesAndWallsMaterial;
            //get the mesh associated with the shape that we need to retheme
            Mesh newMesh = kShape.getChildRendererGameObject().GetComponent<MeshFilter>().mesh;
            //get the vertices of the mesh
            Vector3[] vertices = newMesh.vertices;
            //make holder for the color of each vertice
            Color[] newMeshColorsArray = new Color[vertices.Length];
            //set each mesh to theh appropriate color
            for (int i = 0; i < vertices.Length; i++) {
                
                newMeshColorsArray[i] = color;
            }
            //replace the mesh data
            newMesh.colors = newMeshColorsArray;
            //update the color of the object just to be safe
            kShape.SetColor(color);


        }

        //find the win color and set it to that on the borders
        int winColorIndex = gameObject.GetComponent<ShapeManager>().winColorIndex;
        Color newWinColorAndBorderWallColor = colorPalette[winColorIndex];


        //retheme the border walls
        Transform borderFolder = transform.FindChild("CameraBorder");
        if (borderFolder != null) {
            GameObject[] borderWallList = borderFolder.gameObject.GetImmediateChildren();
            foreach (GameObject borderWall in borderWallList) {
                //set the material
                borderWall.renderer.material = shapesAndWallsMaterial;
                //replace the colors
                Mesh newMesh = borderWall.gameObject.GetComponent<MeshFilter>().mesh;
                //get the vertices of the mesh
                Vector3[] vertices = newMesh.vertices;
                //make holder for the color of each vertice
                Color[] newMeshColorsArray = new Color[vertices.Length];
                //set each mesh to theh appropriate color
                for (int i = 0; i < vertices.Length; i++) {
                    newMeshColorsArray[i] = newWinColorAndBorderWallColor;
                }
                //replace the mesh data
                newMesh.colors = newMeshColorsArray;
            }
        }
        else {
            debugPaletteError("You need to update your scene hieararchy to have CameraBorder underneath ShapeManager. You should also probably update the Wall children to use the BorderMaterial material to be safe");
        }
    }
    public void SyncWinColor() {
        // Change the win color based on the palette
        int winColorIndex = gameObject.GetComponent<ShapeManager>().winColorIndex;
        Color newWinColor = colorPalette[winColorIndex];
        gameObject.GetComponent<ShapeManager>().SyncWinColor(newWinColor);
    }
    private void syncColorsToPalettePrefabRUNTIME() {
        syncColorDisplay();
        changeShapesMeshColor();
    }

    public void ButtonPaletteSync() {
        syncColorsToPalettePrefabEDITOR();
        SyncWinColorAndBorderWallsEDITOR();
    }
    public void SyncWinColorAndBorderWallsEDITOR()
    {
        // Change the win color based on the palette
        int winColorIndex = gameObject.GetComponent<ShapeManager>().winColorIndex;
        Color newWinColorAndBorderWallColor = colorPalette[winColorIndex];

        //retheme the border walls
        Transform borderFolder = transform.FindChild("CameraBorder");
        if (borderFolder != null)
        {
            GameObject[] borderWallList = borderFolder.gameObject.GetImmediateChildren();
            foreach (GameObject borderWall in borderWallList)
            {
                borderWall.renderer.material.color = newWinColorAndBorderWallColor;
            }
        }
        else
        {
            debugPaletteError("You need to update your scene hieararchy to have CameraBorder underneath ShapeManager. You should also probably update the Wall children to use the BorderMaterial material to be safe");
        }

        gameObject.GetComponent<ShapeManager>().SyncWinColor(newWinColorAndBorderWallColor);
    }
    public void syncColorsToPalettePrefabEDITOR()
    {
        syncColorDisplay();
        syncSceneShapesToNewPaletteColors();
    }

    public void syncSceneShapesToNewPaletteColors() {
        Shape[] shapes = (Shape[]) GameObject.FindObjectsOfType(typeof(Shape));
        foreach (Shape kShape in shapes) {
            syncShapeMaterialColorToPaletteColor(kShape);
        }
    }

    private void syncShapeMaterialColorToPaletteColor(Shape kShape) {
        //get colorPaletteIndex of the shape
        Color newColor = getPaletteColorByMaterial(kShape.getChildRenderer().material);
        //set to the new color
        kShape.getChildRenderer().material.color = newColor;

    }

    private Color getPaletteColorByMaterial(Material kMat) {
        string matName = kMat.name;
        Regex r = new Regex(@"\d+");
        Match m = r.Match(matName);
        string num = m.ToString();
        int index = -1;
        try {
            index = Convert.ToInt32(num);
        } catch (Exception e) {
            debugPaletteError("getPaletteColorByMaterial FormatException : " + e + " : " + num);
        }
        return getPaletteColorByIndex(index);
    }

    public void syncColorDisplay() {
        //Find the Palette prefab if assigned
        PalettePrefabScript prefabScript = palettePrefab.GetComponent<PalettePrefabScript>();
        if (prefabScript == null) {
            debugPaletteError("syncColorDisplay : Could not find palette prefab script for syncing palette");
            return;
        }
        for (int i = 0; i < colorPalette.Length; i++) {
            colorPalette[i] = prefabScript.colorPalette[i];
        }
    }

    private Color getPaletteColorByIndex(int index) {
        if (index < 0  || index >= colorPalette.Length) {
            debugPaletteError("getPaletteColorByIndex : Invalid index : " + index);
            return Color.magenta;
        }
        return colorPalette[index];
    }

    public AudioClip getColorCollisionSound(Color color) {
        for (int i = 0; i < DO_NOT_TOUCH_NUM_COLORS_IN_PALETTE; i++) {
            //going off of strict equality means reserving certain color for bad center shapes
            if (color == colorPalette[i]) {
                return soundPallete[i];
            }
        }
        //didnt find an appropriate color for specified collision sound.
        //can just play none because the splash screen shader is buggy in the awake/ play order.
        return null;
    }

    public void debugPalette(string message) {
    }
    public void debugPaletteError(string message) {
        Debug.LogError("P!: " + message);
    }


}
