/*
 * Declares two native C++ struct types for managed code, each with one static method that passes a
 * target and a source pointer straight to a Module1 routine, with no managed logic or state of its
 * own.
 */
using System.Runtime.CompilerServices;
using Launcher;
using RALLALIX;
using std;

namespace std
{
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeMoveHelper
    {
        [SpecialName]
        public static unsafe void MoveAssign(NativeMoveHelper* target, NativeMoveHelper* source)
        {
            // Neither pointer is checked here, so null or overlapping input is left to
            // Module1.aaj.
            Module1.aaj(target, source);
        }
    }
}

namespace std
{
    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [NativeCppClass]
    internal struct NativeCopyHelper
    {
        [SpecialName]
        public static unsafe void AssignFrom(NativeCopyHelper* target, NativeCopyHelper* source)
        {
            // Arguments keep target-then-source order, the same order MoveAssign uses.
            Module1.wo(target, source);
        }
    }
}
