/*
 * Groups the ad units of one named provider, reports the smallest unit priority, and assigns one
 * provider reference to every unit at once.
 */
using UnityEngine;

using System.Collections.Generic;

namespace DaltaRa.Ads
{
	/// <summary>
	/// Wrapper for an ad provider.
    /// </summary>
	public class AdProviderData
	{
		private List<AdUnit> adProps;

		#region Ctor
		public AdProviderData(string name, List<AdUnit> props)
		{
			Name = name;
			adProps = props;
		}
		#endregion

		#region Properties
		
		public string Name { get; private set; }

		public int Priority
		{
			get
			{
				// Starting at int.MaxValue means an empty list reports int.MaxValue; for example,
				// priorities 3 and 1 give 1.
				int priority = int.MaxValue;
				foreach (AdUnit prop in adProps)
				{
					if (prop.Priority < priority)
						priority = prop.Priority;
				}
				return priority;
			}
		}

		public IList<AdUnit> AdUnits
		{
			get
			{
				return adProps != null ? adProps.AsReadOnly() : null;
			}
		}

		internal IAdsProvider Provider
		{
			set
			{
				foreach (AdUnit prop in adProps)
				{
					prop.Provider = value;
				}
			}
		}
		#endregion

	}
	

}
