/*
 * Toggles between two objects, so each press activates whichever of A and B was off and turns the
 * other off.
 */
using UnityEngine;

public class CZSwitchActivationButton : CZButton
{
    public GameObject m_kGameObjectA;
    public GameObject m_kGameObjectB;

    protected override void OnButtonPressed()
    {
        base.OnButtonPressed();

        // Only A's flag is read, so after any press exactly one of the two is active, whatever
        // their starting states.
        if (m_kGameObjectA.activeSelf)
        {
            m_kGameObjectA.SetActive(false);
            m_kGameObjectB.SetActive(true);
        }
        else
        {
            m_kGameObjectA.SetActive(true);
            m_kGameObjectB.SetActive(false);
        }
    }
}
