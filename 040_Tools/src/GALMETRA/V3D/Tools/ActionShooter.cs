/*
 * Invokes an optional callback only when it is non-null, with one overload per number of arguments
 * from zero to four, so call sites need no guard of their own.
 */
using System;

namespace GALMETRA.V3D.Tools
{
    /// <summary>
    /// Calls a callback that may not have been set: a null action is skipped.
    /// </summary>
    public static class ActionShooter
    {
        /// <summary>
        /// The delegate is tested and invoked through the parameter. A caller passing a field hands
        /// over a copy of the reference, which cannot turn null between the test and the call.
        /// </summary>
        public static void FireAction(Action action)
        {
            if (action != null) action();
        }

        public static void FireAction<T>(Action<T> action, T arg)
        {
            if (action != null) action(arg);
        }

        public static void FireAction<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            if (action != null) action(arg1, arg2);
        }

        public static void FireAction<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
        {
            if (action != null) action(arg1, arg2, arg3);
        }

        public static void FireAction<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            if (action != null) action(arg1, arg2, arg3, arg4);
        }
    }
}
