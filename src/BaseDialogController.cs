/*
 * Keeps the object returned by the interface manager's show call, so that HideDialog destroys that
 * same object, and raises the matching event after each step.
 */
using System;
using UnityEngine;

public class BaseDialogController : IDialog
{
    protected string resourceName;
    protected GameObject dialogObject;

    protected bool shouldAddOrientationManager; // should the dialog automatically handle orientation changes
    /// <summary>
    /// Subclasses can set the protected orientation flag after this constructor runs, as long as
    /// they do so before ShowDialog reads it.
    /// </summary>
    public BaseDialogController(string prefabName)
    {
        this.resourceName = prefabName;
        shouldAddOrientationManager = false; // don't auto add it by default
    }

    #region IDialog implementation

	public virtual void ShowDialog ()
	{
		this.dialogObject = CZGui.Instance.showDialogByPrefabName(this.resourceName, this.shouldAddOrientationManager);

        if(this.OnDialogShown != null)
            this.OnDialogShown( this, EventArgs.Empty );
	}


	public virtual void HideDialog ()
	{
        // OnDialogHidden is raised once per HideDialog call, after Destroy has been requested, and
        // only if it has subscribers.
        GameObject.Destroy(this.dialogObject );

        if(this.OnDialogHidden != null)
            this.OnDialogHidden( this, EventArgs.Empty );
	}


    #endregion

    public event EventHandler<EventArgs> OnDialogHidden;
    public event EventHandler<EventArgs> OnDialogShown;
}
