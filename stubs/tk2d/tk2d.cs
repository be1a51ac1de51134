/*
 * Stand-in for 2D Toolkit (tk2d): sprites hold their sprite name and colour, nothing is drawn.
 * A button is pressed by a mouse press and release over its collider, cast from the camera.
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

    /// <summary>The camera taps are cast from; the main camera when none is set.</summary>
    public Camera viewCamera;
    public string buttonDownSprite = string.Empty;
    public string buttonUpSprite = string.Empty;
    public string buttonPressedSprite = string.Empty;
    public AudioClip buttonDownSound;
    public AudioClip buttonPressedSound;
    public float targetScale = 1.1f;
    /// <summary>Object that receives messageName when the button is pressed.</summary>
    public GameObject targetObject;
    public string messageName = string.Empty;

    private bool held;
    private Vector3 restScale;

    /// <summary>Set while a list scrolls, so that a drag over a button does not press it.</summary>
    public bool DisableButtonActions { get; set; }

    public event ButtonHandlerDelegate ButtonPressedEvent;
    public event ButtonHandlerDelegate ButtonDownEvent;

    /// <summary>A mouse press on the collider holds the button; a release over it presses it.</summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && IsUnderPointer())
        {
            held = true;
            restScale = transform.localScale;
            transform.localScale = restScale * targetScale;
            SetSprite(buttonDownSprite);
            Play(buttonDownSound);
            if (ButtonDownEvent != null) ButtonDownEvent(this);
        }
        else if (held && Input.GetMouseButtonUp(0))
        {
            held = false;
            transform.localScale = restScale;
            SetSprite(buttonUpSprite);
            if (IsUnderPointer() && !DisableButtonActions)
            {
                SetSprite(buttonPressedSprite);
                Play(buttonPressedSound);
                if (ButtonPressedEvent != null) ButtonPressedEvent(this);
                if (targetObject != null && !string.IsNullOrEmpty(messageName))
                    targetObject.SendMessage(messageName, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private bool IsUnderPointer()
    {
        Camera cam = viewCamera != null ? viewCamera : Camera.main;
        if (cam == null || collider == null) return false;
        foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition)))
            if (hit.collider == collider) return true;
        return false;
    }

    private void SetSprite(string spriteName)
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        if (sprite != null && !string.IsNullOrEmpty(spriteName)) sprite.SetSprite(spriteName);
    }

    private void Play(AudioClip clip)
    {
        if (clip == null) return;
        AudioSource source = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
        source.PlayOneShot(clip);
    }
}
