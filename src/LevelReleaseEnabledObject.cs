/*
 * Shows levelReleasedChunk or levelUnreleasedChunk according to the base class's release check for
 * packIdentifier.
 */
using UnityEngine;
using DaltaRa.XML;

public class LevelReleaseEnabledObject : LevelReleaseController
{
	public GameObject levelReleasedChunk = null;
	public GameObject levelUnreleasedChunk = null;
	
	protected override void Init()
	{
		base.Init();
	}
	
	/// <summary>
	/// Checks again every frame, so the chunks switch as soon as the clock passes the release time
	/// or the settings change.
	/// </summary>
	private void Update()
	{
		SetChunkState(IsReleased());
	}
	
	private void SetChunkState(bool isReleased)
	{
		if (levelReleasedChunk != null)
		{
			levelReleasedChunk.SetActive(isReleased);
		}
		if (levelUnreleasedChunk != null)
		{
			levelUnreleasedChunk.SetActive(!isReleased);
		}
		
	}
}
