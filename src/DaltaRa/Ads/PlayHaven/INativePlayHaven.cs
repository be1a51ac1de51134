/*
 * Native PlayHaven bridge. ShowContent requests a placement and returns a bool, and the outcome
 * arrives later through the DidDisplay, Dismiss or Error event. Dismiss carries DismissEventArgs,
 * and Error fires when the placement has no content.
 */
using System;

namespace DaltaRa.Ads.PlayHaven
{
	public interface INativePlayHaven
	{
		/// <summary> Called after content displays in response to a placement request. </summary>
		event EventHandler<EventArgs> DidDisplay;

		/// <summary> Called after content is dismissed in response to a placement request. </summary>
		event EventHandler<DismissEventArgs> Dismiss;

		/// <summary> Called when a placement request has been made but there is no content available for the specified placement. </summary> 
		event EventHandler<EventArgs> Error;

		bool ShowContent(string placement);
	}
}
