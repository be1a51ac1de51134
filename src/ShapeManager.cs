/*
 * The level controller: one on the "SceneManager" object of each level scene, holding the
 * palette index of the win colour.
 */
using UnityEngine;

public class ShapeManager : MonoBehaviour
{
    public int winColorIndex;

    public Color WinColor { get; private set; }

    public void SyncWinColor(Color winColor)
    {
        WinColor = winColor;
    }

    public void SpawnFailScrim()
    {
        CZGui.Instance.showFailedLevelDialog();
    }
}
