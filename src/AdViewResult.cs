/*
 * An EventArgs payload whose readonly fields are set once, at construction.
 */
using System;

public class AdViewResult : EventArgs {
	public readonly bool result;
	public readonly AdTypes adType;
	public readonly bool failedToShow;
	
	/// <summary>
	/// failedToShow is false unless the caller passes it.
	/// </summary>
	public AdViewResult(AdTypes adType, bool result, bool failedToShow = false) {
		this.adType = adType;
		this.result = result;
		this.failedToShow = failedToShow;
	}
}
