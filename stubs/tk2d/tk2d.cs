/*
 * Stand-in for 2D Toolkit (tk2d): sprites hold their sprite name and colour, nothing is drawn.
 */
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] private string spriteName = string.Empty;
    [SerializeField] private Color _color = Color.white;

    public Color color { get { return _color; } set { _color = value; } }

    public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

    public bool SetSprite(string newSpriteName)
    {
        spriteName = newSpriteName;
        return true;
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public string buttonDownSprite = string.Empty;
    public string buttonUpSprite = string.Empty;
    public string buttonPressedSprite = string.Empty;
    public AudioClip buttonPressedSound;
    public float targetScale = 1.1f;

    /// <summary>Set while a list scrolls, so that a drag over a button does not press it.</summary>
    public bool DisableButtonActions { get; set; }

    public event ButtonHandlerDelegate ButtonPressedEvent;
    public event ButtonHandlerDelegate ButtonDownEvent;
}
