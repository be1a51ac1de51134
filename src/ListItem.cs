/*
 * Base entry for a scrollable list. On Start it makes its BoxCollider a trigger and its Rigidbody
 * kinematic, gravity-free and fully frozen. It then plays scale-up or scale-down clips on itself
 * and fade clips on a child named "ScrollableChunkScrim". ExecuteInEditMode makes Start, and so
 * this setup, run in the editor as well.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
[ExecuteInEditMode]
public class ListItem : MonoBehaviour
{
    private const string CHILD_SCRIM_NAME = "ScrollableChunkScrim";
    
    private const string SCALE_UP_ANIM_NAME = "UI_StoreScrollableChunkScaleUpAnimation";
    private const string SCALE_DOWN_ANIM_NAME = "UI_StoreScrollableChunkScaleDownAnimation";
    
    private const string FADE_OUT_ANIM_NAME = "UI_StoreScrollableChunkScaleDownHighlightAnimation";
    private const string FADE_IN_ANIM_NAME = "UI_StoreScrollableChunkScaleUpHighlightAnimation";

    void Start()
    {
        InitListItem();
    }
    
    /// <summary>
    /// Subclasses override this; HelpScreenListItem calls the base first so this physics setup
    /// still happens.
    /// </summary>
    protected virtual void InitListItem()
    {
        collider.isTrigger = true;
        // All position and rotation axes are frozen, and with isKinematic set the body is moved
        // only by its transform, never by physics.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
    }
    
    public virtual void PlayAnimIn()
    {
        // Items without an Animation component skip the scale clip but still attempt the scrim
        // fade.
        if (animation != null)
        {
            animation.Play(SCALE_UP_ANIM_NAME);
        }
        PlayChildScrimFade(true);
    }
    
    public virtual void PlayAnimOut()
    {
        if(animation != null)
        {
            animation.Play(SCALE_DOWN_ANIM_NAME);
        }
        PlayChildScrimFade(false);
    }

    private void PlayChildScrimFade(bool fadeIn)
    {
        // Only a direct child with this exact name is found.
        Transform childTransform = transform.FindChild(CHILD_SCRIM_NAME);
        GameObject childGo = null;
        if (childTransform)
        {
            childGo = childTransform.gameObject;
        }
        
        // A missing scrim child or a scrim without an Animation component is skipped without any
        // log.
        if (childGo != null && childGo.animation != null)
        {
            if (fadeIn)
            {
                childGo.animation.Play(FADE_IN_ANIM_NAME);
            }
            else
            {
                childGo.animation.Play(FADE_OUT_ANIM_NAME);
            }
        }

    }
}
