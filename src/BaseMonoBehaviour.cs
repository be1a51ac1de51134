/*
 * A base component that gives subclasses edit-mode hooks and helpers for instantiating prefabs.
 * Start and Update call the overridable EditorStart and EditorUpdate only when the editor is not
 * in play mode. Objects returned by EditorStart are handed to EditorSerializeReferences, which
 * does nothing here.
 */
using UnityEngine;

public class BaseMonoBehaviour : MonoBehaviour
{//*******************************************************************
 //  Constructors                                                    
 //*******************************************************************
    public BaseMonoBehaviour() : base() { }

 //*******************************************************************
 //  Functions                                                         
 //*******************************************************************

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        if (!Application.isPlaying && Application.isEditor)
        {
            Object[] startObjects = EditorStart();
            if (startObjects != null && startObjects.Length > 0)
            {
                EditorSerializeReferences(this, startObjects);
            }
        }
    }

    protected virtual void Update()
    {
        if (!Application.isPlaying && Application.isEditor)
        {
            EditorUpdate();
        }
    }

    protected virtual Object[] EditorStart()
    {
        return null;
    }

    protected virtual void EditorUpdate()
    {
    }    

    public static void EditorSerializeReferences(MonoBehaviour script, Object[] references)
    {
    }

    /// <summary>
    /// Loads by Resources path; a missing resource gives a null prefab and so a null result.
    /// </summary>
    protected GameObject CreateGameObjectFromPrefab(string prefabName)
    {
        Object prefab = Resources.Load(prefabName);
        return CreateGameObjectFromPrefab(prefab);
    }

    protected GameObject CreateGameObjectFromPrefab(Object prefab)
    {
        GameObject go;

        if(prefab != null)
        {
            // The as cast yields null if the loaded asset is not a GameObject.
            go = Instantiate(prefab) as GameObject;
        }
        else
        {
            go = null;
        }

        return go;
    }
}
