/*
 * Contract for a dialog that can be shown and hidden, raising OnDialogShown and OnDialogHidden for
 * listeners.
 */
using System;

using UnityEngine;


/// <summary>
/// An interface for dialogs.
/// </summary>
public interface IDialog
{
	event EventHandler<EventArgs> OnDialogShown;
	event EventHandler<EventArgs> OnDialogHidden;
	
	void ShowDialog();
	void HideDialog();
}
