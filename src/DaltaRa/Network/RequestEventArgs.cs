/*
 * Event data carrying a request outcome; State defaults to Success and only this class or its
 * subclasses can change it.
 */
using System;

namespace DaltaRa.Network
{
    public class RequestEventArgs : EventArgs
    {
        public RequestEventArgs(RequestState returnState = RequestState.Success)
        {
            State = returnState;
        }

        public RequestState State { get; protected set; }
    }
}
