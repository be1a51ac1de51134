/*
 * The strip of shortcuts under a scrolling list: one shortcut per list item, made from the
 * shortcut prefab and laid out left to right, once the list has made its items. Updated is raised
 * when the strip is made anew.
 */
using System;
using UnityEngine;

public class ShortcutPanel : MonoBehaviour
{
    public ScrollableList list;
    public GameObject shortcutPrefab;
    public float spacing = 1f;

    public event EventHandler<EventArgs> Updated;

    private bool listInitialized;

    void Awake()
    {
        if (list != null)
        {
            list.OnListInitialized += HandleListInitialized;
        }
    }

    void OnDestroy()
    {
        if (list != null)
        {
            list.OnListInitialized -= HandleListInitialized;
        }
    }

    private void HandleListInitialized()
    {
        listInitialized = true;
        CreateShortcuts();
    }

    public void CreateShortcuts()
    {
        // Before the list's Start has made its items, the strip is built when it has.
        if (list == null || shortcutPrefab == null || !listInitialized)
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
