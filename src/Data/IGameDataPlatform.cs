/*
 * Key-value save store holding ints, strings and BitArrays under string keys. DeleteAll resets
 * everything, and the NewDataAvailable event signals incoming data.
 */
using System;
using System.Collections;

namespace Data
{
	public interface IGameDataPlatform
	{
		event EventHandler<EventArgs> NewDataAvailable;

		void StartPlatform();

		int GetInt(string key);

		void SetInt(string key, int newValue);

		string GetString(string key);

		void SetString(string key, string newValue);

		BitArray GetBitArray(string key);

		void SetBitArray(string key, BitArray bitArray);

		void DeleteAll();
	}
}
