/*
 * A shape of a level. Its visual is the mesh of its first child, whose colour is the shape's
 * current colour. UsedReflectionAbility is set when the player uses the reflection (mirror)
 * ability and is reset when a different level loads.
 */
using UnityEngine;

public class Shape : MonoBehaviour
{
    public static bool UsedReflectionAbility;

    public Color CurrentColor { get; private set; }

    public string getName()
    {
        return gameObject.name;
    }

    public GameObject getChildRendererGameObject()
    {
        return transform.childCount > 0 ? transform.GetChild(0).gameObject : null;
    }

    public Renderer getChildRenderer()
    {
        GameObject child = getChildRendererGameObject();
        return child != null ? child.renderer : null;
    }

    public void SetColor(Color color)
    {
        CurrentColor = color;
    }
}
