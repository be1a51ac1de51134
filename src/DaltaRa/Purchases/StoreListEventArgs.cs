/*
 * Store list event data built like the inventory args: a failed state always yields a new empty
 * ItemList, and Success stores the caller's list unchanged, so a null list passed with Success
 * stays null.
 */
using System.Collections.Generic;

using DaltaRa.Network;

namespace DaltaRa.Purchases
{
    public class StoreListEventArgs : RequestEventArgs
    {
        public StoreListEventArgs(RequestState state, IList<IPurchaseInfo> itemList) : base(state)
        {
            if (state != RequestState.Success)
            {
                this.ItemList = new List<IPurchaseInfo>();
            }
            else
            {
                this.ItemList = itemList;
            }
        }

        public IList<IPurchaseInfo> ItemList
        {
            get;
            private set;
        }
    }
}
