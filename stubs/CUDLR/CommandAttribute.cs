/*
 * Stand-in for the CUDLR remote console's command attribute: it marks a method as a console
 * command. No console runs here.
 */
using System;

namespace CUDLR
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
    }
}
