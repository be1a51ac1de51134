/*
 * A base component that, from Start, builds its own LevelReleaseManager over the engine's game
 * settings and answers whether packIdentifier is released.
 */
using UnityEngine;

/// <summary>
/// An empty menu path hides this class from Unity's Add Component menu.
/// </summary>
[AddComponentMenu("")]
public class LevelReleaseController : MonoBehaviour 
{
	public LevelPackIdentifier packIdentifier = default(LevelPackIdentifier);
	
	private LevelReleaseManager levelReleaseManager;
	
	private void Start () 
	{
		Init();
	}
	
	protected virtual void Init()
	{
		levelReleaseManager = new LevelReleaseManager(ColorZenGameEngine.Instance.GameSettings);
	}
	
	/// <summary>
	/// Returns false until Init has run, since the manager is only created there.
	/// </summary>
	protected bool IsReleased()
	{
		bool isReleased = false;
		
		if (levelReleaseManager != null)
		{
			isReleased = levelReleaseManager.IsLevelPackReleased(packIdentifier);
		}
		
		return isReleased;
	}
	
}
