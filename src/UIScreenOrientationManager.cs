/*
 * Added to a dialog shown over a level, so that the dialog follows the screen's orientation.
 */
using UnityEngine;

public class UIScreenOrientationManager : MonoBehaviour
{
}
