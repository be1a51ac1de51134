/*
 * Carries event data for shape collisions: one class pairs a combination result with the shapes
 * activated when collision scaling starts, and the other wraps a single physics collision.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CollisionScalingStartEventArgs : EventArgs
{
    public List<Shape> activatedShapes;
    public CombinationResult combinationResult;

    public CollisionScalingStartEventArgs(CombinationResult result, List<Shape> activatedShapes)
    {
        combinationResult = result;
        // The list reference is stored as given, so later changes to that list show through these
        // args.
        this.activatedShapes = activatedShapes;
    }
}

public class CollisionEventArgs : EventArgs 
{
    public readonly Collision collisionInfo;

    public CollisionEventArgs(Collision collision)
    {
        collisionInfo = collision;
    }
}
