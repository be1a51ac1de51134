/*
 * Carries the result of a PlayHaven dismissal; PlayHavenProvider turns NoContent into Failed.
 */
using System;
using UnityEngine;

namespace DaltaRa.Ads.PlayHaven
{
    public class DismissEventArgs : System.EventArgs
    {
        public readonly ResultType adResult;

        public DismissEventArgs(ResultType adResult)
        {
            this.adResult = adResult;
        }
    }
}
