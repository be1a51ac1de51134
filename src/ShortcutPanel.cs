/*
 * The strip of shortcuts under a scrolling list: one shortcut per list item, made from the
 * shortcut prefab and laid out left to right. Updated is raised when the strip is made anew.
 */
using System;
using UnityEngine;

public class ShortcutPanel : MonoBehaviour
{
    public ScrollableList list;
    public GameObject shortcutPrefab;
    public float spacing = 1f;

    public event EventHandler<EventArgs> Updated;

    public void CreateShortcuts()
    {
        if (list == null || shortcutPrefab == null)
        {
            return;
        }
        bool changed = false;
        for (int i = transform.childCount; i < list.Length; i++)
        {
            GameObject shortcut = Instantiate(shortcutPrefab) as GameObject;
            shortcut.transform.parent = transform;
            shortcut.transform.localPosition = new Vector3((i - (list.Length - 1) / 2f) * spacing, 0f, 0f);
            changed = true;
        }
        if (changed && Updated != null)
        {
            Updated(this, EventArgs.Empty);
        }
    }
}
