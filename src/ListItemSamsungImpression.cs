/*
 * Logs a promotion engagement event when the assigned ListSnapper reports this item's own
 * GameObject as entered, subscribing in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;

public class ListItemSamsungImpression : MonoBehaviour {

	public ListSnapper listSnapper;
	// Use this for initialization

	void Start () 
	{
		if (listSnapper != null)
		{
			listSnapper.OnItemEntered += HandleListSnapperOnItemEntered;
		}
	}
	
	void OnDestroy()
	{
		if (listSnapper != null)
		{
			listSnapper.OnItemEntered -= HandleListSnapperOnItemEntered;
		}
	}
	
	void HandleListSnapperOnItemEntered (object item, System.EventArgs e)
	{
		GameObject entered = item as GameObject;
		// Instance IDs are compared, so only the entered item logs; e.g. an item named Promo sends
		// LIST_SCROLL:PROMO.
		if (entered != null && entered.GetInstanceID() == this.gameObject.GetInstanceID())
		{
			string source = "LIST_SCROLL:" + this.gameObject.name.ToUpper();
			StatLogger.getInstance().logSamsungEngagement(source);
		}
	}
}
