using System;
using System.Reflection;

namespace TelmeVia
{
    ///<summary>
    /// A command: a method of the code behind, run on its target
    ///</summary>
    public class ihathSlang
    {
        // arguments for Execute; preset on value nodes
        public object[] iArgList;
        object iTarget;
        MethodInfo iMethod;

        public ihathSlang(object target, MethodInfo method)
        {
            iTarget = target;
            iMethod = method;
        }

        public object Execute()
        {
            return iMethod.Invoke(iTarget, iArgList);
        }

        /// <summary>
        /// Runs the method with the typed text as its one argument, converted to the parameter's
        /// type.
        /// </summary>
        public object ExecuteWith(string argument)
        {
            Type lType = iMethod.GetParameters()[0].ParameterType;
            return iMethod.Invoke(iTarget, new object[] { Convert.ChangeType(argument, lType) });
        }
    }
}
