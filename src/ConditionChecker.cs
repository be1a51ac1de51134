/*
 * A condition an ActiveStatePanel shows: each checker on the panel's list says whether it is met.
 * A checker whose answer changes also implements Data.IDynamicData and raises Updated.
 */
using UnityEngine;

public abstract class ConditionChecker : MonoBehaviour
{
    public abstract bool MeetsCondition();
}
