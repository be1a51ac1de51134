/*
 * Event data that carries the FPSCounter raising the event.
 */
using System;

	public class FPSEventArgs : EventArgs {

        public FPSEventArgs(FPSCounter instance) {
            FPSCounter = instance;
        }

        public FPSCounter FPSCounter { get; private set; }
    }
