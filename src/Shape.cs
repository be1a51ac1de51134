/*
 * A shape of a level. Its visual is the mesh of its first child, whose colour is the shape's
 * current colour; a PulseEffect among its children makes it pulse while it waits to be touched.
 * Dragging moves it through UpdateShapeVelocity, and the shapes linked to it by a LinkedShapesSet
 * follow on the axes the link names. When it runs into another live shape and neither has its
 * shield up, the two combine: both stop being alive and CollisionScalingStart reports the colour
 * of the shape that was hit. UsedReflectionAbility is set when the player uses the reflection
 * (mirror) ability and is reset when a different level loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Shape : MonoBehaviour, DaltaRa.Input.IInputActor
{
    public static bool UsedReflectionAbility;

    /// <summary>
    /// Raised when two shapes combine, with the combined colour and the shapes taking part.
    /// </summary>
    public static event EventHandler<CollisionScalingStartEventArgs> CollisionScalingStart;

    public event EventHandler<CollisionEventArgs> CollisionEntered;

    public bool isMovable = true;
    public bool isAlive = true;

    private bool shieldActive = false;
    private bool colorSet = false;
    private PulseEffect pulseEffect;
    private List<ShapeMovementLinkage> linkedShapes = new List<ShapeMovementLinkage>();

    public Color CurrentColor { get; private set; }

    public bool Draggable { get { return isMovable && isAlive; } }

    public Rigidbody RigidBody { get { return rigidbody; } }

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        Renderer childRenderer = getChildRenderer();
        if (!colorSet && childRenderer != null)
        {
            SetColor(childRenderer.material.color);
        }

        pulseEffect = GetComponentInChildren<PulseEffect>();
        if (pulseEffect != null && getChildRendererGameObject() != null)
        {
            pulseEffect.SetUpPulser(getChildRendererGameObject(), this);
        }

        foreach (LinkedShapesSet linkSet in FindObjectsOfType(typeof(LinkedShapesSet)))
        {
            linkedShapes.AddRange(linkSet.getLinkDataForShapesControlledByMe(this));
        }
    }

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
        colorSet = true;
    }

    /// <summary>
    /// Sets the shape's velocity in the plane. A drag (isLinkedMove false) also moves the shapes
    /// linked to this one; their own moves go no further, so links do not echo.
    /// </summary>
    public void UpdateShapeVelocity(Vector2 velocity, bool isLinkedMove)
    {
        if (rigidbody != null)
        {
            rigidbody.velocity = new Vector3(velocity.x, velocity.y, 0f);
        }
        if (isLinkedMove)
        {
            return;
        }
        foreach (ShapeMovementLinkage link in linkedShapes)
        {
            if (link.LinkedShape != null && link.LinkedShape.isAlive)
            {
                link.LinkedShape.UpdateShapeVelocity(LinkedVelocity(velocity, link.MovementAxes), true);
                if ((link.MovementAxes & MirrorAxes) != 0 && velocity != Vector2.zero)
                {
                    UsedReflectionAbility = true;
                }
            }
        }
    }

    private const int MirrorAxes = ShapeMovementLinkage.MOVEMENT_X_MIRROR | ShapeMovementLinkage.MOVEMENT_Y_MIRROR
        | ShapeMovementLinkage.MOVEMENT_X_MIRRORS_Y | ShapeMovementLinkage.MOVEMENT_Y_MIRRORS_X;

    private static Vector2 LinkedVelocity(Vector2 velocity, int axes)
    {
        Vector2 result = Vector2.zero;
        if ((axes & ShapeMovementLinkage.MOVEMENT_X_NORMAL) != 0) result.x += velocity.x;
        if ((axes & ShapeMovementLinkage.MOVEMENT_Y_NORMAL) != 0) result.y += velocity.y;
        if ((axes & ShapeMovementLinkage.MOVEMENT_X_MIRROR) != 0) result.x -= velocity.x;
        if ((axes & ShapeMovementLinkage.MOVEMENT_Y_MIRROR) != 0) result.y -= velocity.y;
        if ((axes & ShapeMovementLinkage.MOVEMENT_X_MOVES_Y) != 0) result.y += velocity.x;
        if ((axes & ShapeMovementLinkage.MOVEMENT_Y_MOVES_X) != 0) result.x += velocity.y;
        if ((axes & ShapeMovementLinkage.MOVEMENT_X_MIRRORS_Y) != 0) result.y -= velocity.x;
        if ((axes & ShapeMovementLinkage.MOVEMENT_Y_MIRRORS_X) != 0) result.x -= velocity.y;
        return result;
    }

    public void StartPulseEffect()
    {
        if (pulseEffect != null)
        {
            pulseEffect.PulseUp();
        }
    }

    public void StopPulseEffect()
    {
        if (pulseEffect != null)
        {
            pulseEffect.StopPulsing();
        }
    }

    public void ToggleShield()
    {
        shieldActive = !shieldActive;
    }

    public bool isShieldActive()
    {
        return shieldActive;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (CollisionEntered != null)
        {
            CollisionEntered(this, new CollisionEventArgs(collision));
        }

        Shape other = collision.gameObject.GetComponent<Shape>();
        if (other == null || !isAlive || !other.isAlive || shieldActive || other.isShieldActive())
        {
            return;
        }
        // Both shapes receive the contact; the faster one, the shape that moved into the other,
        // makes the combination.
        if (Speed(this) < Speed(other) || (Speed(this) == Speed(other) && GetInstanceID() > other.GetInstanceID()))
        {
            return;
        }
        CombineWith(other);
    }

    private static float Speed(Shape shape)
    {
        return shape.rigidbody != null ? shape.rigidbody.velocity.magnitude : 0f;
    }

    private void CombineWith(Shape hitShape)
    {
        CombinationResult result = new CombinationResult();
        result.color = hitShape.CurrentColor;

        isAlive = false;
        hitShape.isAlive = false;
        StopPulseEffect();
        hitShape.StopPulseEffect();

        MusicController.PlayColorPitchedSound(result.color);
        FireColorAchievements(CurrentColor, hitShape.CurrentColor);

        if (CollisionScalingStart != null)
        {
            CollisionScalingStart(this, new CollisionScalingStartEventArgs(result, new List<Shape> { this, hitShape }));
        }
    }

    private static void FireColorAchievements(Color moved, Color hit)
    {
        PlatformAchievementManager achievements = ColorZenGameEngine.Instance.AchievementManager;
        if (achievements == null)
        {
            return;
        }
        if (moved == Color.black && hit == Color.black)
        {
            achievements.FireBlackOnBlack();
        }
        else if (moved == Color.black && hit == Color.white)
        {
            achievements.FireBlackOnWhite();
        }
        else if (moved == Color.white && hit == Color.white)
        {
            achievements.FireWhiteOnWhite();
        }
    }
}
