using UnityEngine;
using System.Collections.Generic;

public class ResourcePreloader : MonoBehaviour {
	public string resourceName;
	
    static Dictionary<string, Object> preloadedResources = new Dictionary<string, Object>();
	// Use this for initialization
	void Start () 
	{
		if (preloadedResources.ContainsKey(resourceName) == false)
		{
            preloadedResources.Add(resourceName, Resources.Load(resourceName));   
		}
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Gets the preloaded resource.
	/// </summary>
	/// <returns>
	/// The resource if it exist in preloaded dictionary, null otherwise.
	/// </returns>
	/// <param name='resourceId'>
	/// Resource identifier.
	/// </param>
    public static Object GetResource(string resourceId)
    {
        Object retVal = null;
        if (preloadedResources.ContainsKey(resourceId)){
            retVal = preloadedResources[resourceId];
        }
        return retVal;
    }

    /// <summary>
    /// Releases the resource from preloader.
    /// </summary>
    /// <param name="resourceId">Resource identifier.</param>
    public static void ReleaseResource(string resourceId)
    {
        if (preloadedResources.ContainsKey(resourceId))
        {
            preloadedResources.Remove(resourceId);
        }
    }
	
}
