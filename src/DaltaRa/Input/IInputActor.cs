/*
 * Exposes whether an object may be dragged, along with its Rigidbody.
 */

using UnityEngine;

namespace DaltaRa.Input
{
	public interface IInputActor
	{
		bool Draggable
		{
			get;
		}

		Rigidbody RigidBody
		{
			get;
		}
	}
}
