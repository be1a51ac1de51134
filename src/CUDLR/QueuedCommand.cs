/*
 * Holds one command attribute together with its argument strings as a single unit.
 */
using UnityEngine;


namespace CUDLR {
	internal struct QueuedCommand
	{
		public CommandAttribute command;
		public string[] args;
	}
}
