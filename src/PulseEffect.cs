/*
 * Makes a shape glow and throb while it waits to be touched. SetUpPulser must run first: it
 * records the controlled child and its starting scale and spawns an optional particle effect
 * parented here. Each FixedUpdate moves this object onto the child and, while pulsing, multiplies
 * the child's starting scale by this object's own scale, which the PulseUp and PulseDown
 * animations drive. StopPulsing ends that scaling.
 */
using UnityEngine;

/// <summary>
/// Pulse effect's job is to make the bordered shape glow when 
/// waitng to be touched.
/// </summary>
public class PulseEffect : MonoBehaviour
{
    public GameObject sonarEffectPrefab;
    public Animation pulseAnim;
    GameObject particleEffect;

    GameObject childToControl;
    Shape childShape;

    Vector3 originalScale;

    const float PULSE_Z_OFFSET = 0.0f;

    bool isScalingEnabled = false;

    public bool IsPulsing
    {
        get { return isScalingEnabled; }
    }

    public void SetUpPulser(GameObject childToControl, Shape shapeToControl)
    {
        this.childToControl = childToControl;

        originalScale = this.childToControl.transform.localScale;
        childShape = shapeToControl;

        if (sonarEffectPrefab != null)
        {
            particleEffect = Instantiate(sonarEffectPrefab) as GameObject;
            Vector3 auraPosition = transform.position;
            // PULSE_Z_OFFSET is zero, so the effect sits at the same depth as this object.
            auraPosition.z += PULSE_Z_OFFSET;
            particleEffect.transform.position = auraPosition;
            particleEffect.transform.parent = transform;
            particleEffect.particleSystem.startColor = childShape.CurrentColor;

            UpdatePulseColor();

            // Particle size is half the x scale of the child's parent; for example, a parent
            // scaled 3 gives particles of size 1.5.
            float particleSize = (this.childToControl.transform.parent.localScale.x / 2f);
            particleEffect.particleSystem.startSize = particleSize;
        }
    }

    void FixedUpdate()
    {
        if (childToControl != null)
        {
            Vector3 aura = childToControl.transform.position;
            aura.z += PULSE_Z_OFFSET;
            transform.position = aura;
        }

        if (isScalingEnabled)
        {
           Vector3 scaling = Vector3.one;
           // Example: a child starting at scale 2, while the animation sets this object to 1.1,
           // ends up at 2.2.
           scaling.x = originalScale.x * transform.localScale.x;
           scaling.y = originalScale.y * transform.localScale.y;
           scaling.z = originalScale.z * transform.localScale.z;
           childToControl.transform.localScale = scaling;
        }
    }

    public void UpdatePulseColor()
    {
        if (particleEffect != null)
        {

            Color bgColor = Camera.main.backgroundColor;
            // Example: a background of (0.6, 0.6, 0.6) averages 0.6, halves to 0.3 and gives a
            // factor of 0.7. For colours in the 0 to 1 range the factor stays between 0.5 and 1,
            // so the glow is dimmer on lighter backgrounds.
            float hue = (bgColor.r + bgColor.g + bgColor.b) / 3f;

            hue /= 2f; // avg of 3 and 2 little much
    
            hue = 1f - hue;
            Color desiredColor = childShape.CurrentColor;

            desiredColor *= hue;
            desiredColor.a = 1f;

            particleEffect.particleSystem.startColor = desiredColor;
        }
    }

    public void PulseUp()
    {
        isScalingEnabled = true;
        pulseAnim.Play("PulseUp");
        // This object's scale is reset to the child's starting scale, not to one.
        transform.localScale = originalScale;
    }

    /// <summary>
    /// Perform a pulse downward 
    /// </summary>
    public void PulseDown()
    {
        isScalingEnabled = true;
        pulseAnim.Play("PulseDown");

        if (particleEffect != null)
        {
            particleEffect.particleSystem.Emit(1);
        }
    }

    public void StopPulsing()
    {
        isScalingEnabled = false;
        if (pulseAnim != null)
        {
            pulseAnim.Stop();
        }
        else
        {
            DebugUtils.LogError("Missing pulse anim on the gameobject:" + gameObject.name);
        }
        // Only this object's scale is restored; the child keeps whatever scale the last
        // FixedUpdate gave it.
        transform.localScale = originalScale;
    }

    void OnDestroy()
    {
        // Pulsing is stopped on destroy, which also logs an error if no pulse animation was
        // assigned.
        StopPulsing();
    }
}
