using System.Diagnostics;
using System.Reflection;

namespace NorleriaUtilities
{
    public static class Logging
    {
        /// <summary>
        /// Records, in the trace output, that the calling method caught an exception.
        /// </summary>
        public static void LogException()
        {
            MethodBase caller = new StackFrame(1).GetMethod();
            Trace.TraceError("Exception caught in {0}.{1}", caller.DeclaringType.FullName, caller.Name);
        }
    }
}
