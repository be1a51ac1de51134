/*
 * Marks an object that raises the Updated event.
 */
using System;

namespace Data
{
	public interface IDynamicData
	{
		event EventHandler<EventArgs> Updated;
	}
}
