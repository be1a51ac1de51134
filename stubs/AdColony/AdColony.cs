/*
 * Stand-in for the AdColony SDK's Unity class: no ad network is reached. The game calls none of
 * its members; it only tells an AdColony ad apart by this type.
 */
using UnityEngine;

public class AdColony : MonoBehaviour
{
}
