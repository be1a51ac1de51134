/*
 * Calls a public static method by reflection, reading a comma-separated spec from the inherited
 * levelToLoad field: class name, method name, then string arguments. Each argument is converted to
 * its parameter's type before the call. For example "Foo,Bar,3,1" calls Foo.Bar(3, true) when Bar
 * takes an int and a bool.
 */
using System;
using UnityEngine;
using System.Reflection;

public class DebugButton : Button
{
    protected override void OnButtonHit()
    {
        MusicController.PlaySound(sound);

        // Parts are not trimmed, so spaces around commas stay in names and arguments; a spec with
        // fewer than two parts throws on the index below.
        string[] dataString = levelToLoad.Split(',');
        string className = dataString[0];
        string functionName = dataString[1];
        // Exactly two parts give an empty array, which matches a parameterless method.
        string[] parameters = new string[dataString.Length - 2];
        Array.Copy(dataString, 2, parameters, 0, dataString.Length - 2);//copy into new string[], from, into element 0, from 0 to data.Length-1
        CallReflectively(className, functionName, parameters);
    }

    private void CallReflectively(string className, string functionName, string[] parametersRecieved)
    {
        // Without an assembly-qualified name, Type.GetType searches only the calling assembly and
        // the core library, returning null for an unknown class.
        Type type = Type.GetType(className);
        // FlattenHierarchy also finds public static methods declared on base classes; an
        // overloaded name throws an ambiguous match exception.
        MethodInfo mi = type.GetMethod(functionName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        ParameterInfo[] parameterDefinition = mi.GetParameters();
        // The argument count must match exactly, so optional parameters receive no defaults.
        if (parametersRecieved.Length == parameterDefinition.Length)
        {
            object[] parameters = new object[parameterDefinition.Length];//store an array of the parameters ready to pass through to 
            for (int i = 0; i < parametersRecieved.Length; i++)
            {
                ParameterInfo localDef = parameterDefinition[i];
                object localVal = parametersRecieved[i];
                // The boxed string goes in by ref, so on success localVal comes back holding the
                // typed value.
                bool export = ConvertToType(localDef.ParameterType, ref localVal);

                if (export)
                {
                    parameters[i] = localVal;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            // The target is null because only static methods were looked up.
            mi.Invoke(null, parameters);
        }
        else
        {
            throw new ArgumentException();
        }
    }

    /// <summary>
    /// Returns whether toConvert now holds a value of expectedType. Non-empty strings convert only
    /// for int, uint and bool; any other parameter type, string included, yields false and the
    /// caller throws.
    /// </summary>
    private bool ConvertToType(Type expectedType, ref object toConvert)
    {
        bool returnVal = false;
        if (toConvert is string && ((string)toConvert).Length > 0)
        {
            if (expectedType == typeof(int))
            {
                int intVal;
                returnVal = int.TryParse((string)toConvert, out intVal);
                if (returnVal)
                {
                    toConvert = intVal;
                }
            }
            else if (expectedType == typeof(uint))
            {
                uint intVal;
                returnVal = uint.TryParse((string)toConvert, out intVal);
                if (returnVal)
                {
                    toConvert = intVal;
                }
            }
            else if (expectedType == typeof(bool))
            {
                bool boolVal;
                returnVal = bool.TryParse((string)toConvert, out boolVal);
                // Besides true and false in any letter case, bool also accepts 0 and 1.
                if (!returnVal)
                {
                    if ((string)toConvert == "0")
                    {
                        boolVal = false;
                        returnVal = true;
                    }
                    else if ((string)toConvert == "1")
                    {
                        boolVal = true;
                        returnVal = true;
                    }
                }
                if (returnVal)
                {
                    toConvert = boolVal;
                }
            }
        }
        else if (toConvert == null || (toConvert is string && ((string)toConvert).Length == 0))
        {
            // Null or empty input becomes zero for int and uint and false for bool; other types
            // fail.
            if (expectedType == typeof(int) || expectedType == typeof(uint))
            {
                // Boxing 0u keeps the exact uint type, since a boxed int would be rejected by
                // Invoke for a uint parameter.
                toConvert = expectedType == typeof(uint) ? (object)0u : 0;
                returnVal = true;
            }
            else if (expectedType == typeof(bool))
            {
                toConvert = false;
                returnVal = true;
            }
        }
        else
        {
            try
            {
                toConvert = Convert.ChangeType(toConvert, expectedType);
                returnVal = true;
            }
            catch (Exception)
            {
                returnVal = false;
            }
        }
        return returnVal;
    }
}
