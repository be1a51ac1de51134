/*
 * A game data store backed directly by Unity PlayerPrefs, with bit arrays saved as strings.
 * GetBitArray and SetBitArray go through GetString and SetString, so a subclass that overrides
 * those virtual accessors also changes how bit arrays are stored.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// Concrete implementation of <see cref="IGameDataPlatform"/> that stores data in local preferences.
	/// </summary>
	public class LocalPrefsDataPlatform : IGameDataPlatform
	{	
		/// <summary>
		/// Occurs when new data is available.
		/// </summary>
		public event EventHandler<EventArgs> NewDataAvailable = null;
	
		public void StartPlatform()
		{
			// Do nothing, the platform is already available whenever we want.
		}
	
		public virtual int GetInt(string key)
		{
			return PlayerPrefs.GetInt(key);
		}
		
		public virtual void SetInt(string key, int newValue)
		{
			PlayerPrefs.SetInt(key, newValue);
		}
	
		public virtual string GetString(string key)
		{
			return PlayerPrefs.GetString(key);
		}
	
		public virtual void SetString(string key, string newValue)
		{
			PlayerPrefs.SetString(key, newValue);
		}

		public virtual void DeleteAll()
		{
			PlayerPrefs.DeleteAll();
		}

		public void SetBitArray(string key, BitArray bitArray)
		{
			// An empty array writes nothing, so any earlier value under the key is left in place.
			if(bitArray.Count > 0)
			{
				// Uses one byte per started group of 8 bits, so a 10-bit array gives ((10 - 1) /
				// 8) + 1 = 2 bytes.
				byte[] bytes = new byte[((bitArray.Length - 1) / 8) + 1];
				bitArray.CopyTo(bytes, 0);
				// ISO-8859-1 maps every byte value to exactly one character and back, so the bytes
				// survive the round trip through a string.
				string sContent = Encoding.GetEncoding("iso-8859-1").GetString(bytes);							
				SetString(key, sContent);			
			}
		}
		
		public BitArray GetBitArray(string key)
		{
			BitArray bitArrayResult = null;
			string sContent;
			sContent = GetString(key);			
			if(!String.IsNullOrEmpty(sContent))
			{
				byte[] bytes = Encoding.GetEncoding("iso-8859-1").GetBytes(sContent);
				// The result's length is the byte count times 8, so 10 stored bits come back as
				// 16, with the extra bits false.
				bitArrayResult = new BitArray(bytes);							
			}			
			
			return bitArrayResult;			
		}


		protected virtual void OnNewDataAvailable()
		{
			if (NewDataAvailable != null)
			{
				NewDataAvailable(this, EventArgs.Empty);
			}
		}	
	}
}
