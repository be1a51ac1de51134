/*
 * Inventory result event data: any non-success state replaces the given list with a new empty one,
 * while on Success the caller's list is stored as given, null included.
 */
using System.Collections.Generic;

using DaltaRa.Network;


namespace DaltaRa.Purchases
{
    public class InventoryEventArgs : RequestEventArgs
    {
        public InventoryEventArgs(RequestState state, IList<IProductInfo> inventory) : base(state)
        {
            if (state != RequestState.Success)
            {
                this.Inventory = new List<IProductInfo>();
            }
            else
            {
                this.Inventory = inventory;
            }
        }

        public IList<IProductInfo> Inventory
        {
            get;
            private set;
        }
    }
}
