/*
 * Copies a non-generic ArrayList into a typed List in order, casting each element to T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public static class ArrayListExtensions
{
    public static List<T> ToList<T>(this ArrayList arrayList)
    {
        List<T> list = new List<T>(arrayList.Count);
        // The foreach casts each element to T, so an element of another type throws
        // InvalidCastException partway through the copy.
        foreach (T instance in arrayList)
            list.Add(instance);
        return list;
    }
}
