/*
 * Guard that throws ArgumentNullException carrying the parameter's name when the argument is null.
 */
using System;

namespace PrilaRo.Mes.WebServer.Utilities
{
    /// <summary>
    /// 参数检查
    /// </summary>
    public static class ArgumentCheck
    {
        public static void IsNotNull(object argument, string argumentName)
        {
            if (argument == null)
                throw new ArgumentNullException(argumentName);
        }
    }
}
