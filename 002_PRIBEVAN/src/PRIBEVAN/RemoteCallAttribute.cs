/*
 * Marks methods that may be called by name through CallMethod. CallMethod searches every component
 * on the target for an instance method, public or not, that has the requested name, carries this
 * attribute, has as many parameters as there are arguments, and accepts each argument type. The
 * first match found is invoked and its return value is returned. The result is null when the
 * target is null or no method matches.
 */
using System;
using UnityEngine;
using System.Reflection;

namespace PRIBEVAN
{
    [AttributeUsage(AttributeTargets.Method)]
    public class RemoteCallAttribute : Attribute
    {
        public RemoteCallAttribute()
        {
        }

        public static object CallMethod(GameObject target, string methodName, object[] args)
        {
            if (target == null)
            {
                return null;
            }

            // A null args array is treated as a call with no arguments.
            int argCount = args != null ? args.Length : 0;
            Type remoteFlag = typeof(RemoteCallAttribute);
            foreach (Component comp in target.GetComponents<Component>())
            {
                // Instance methods only; static methods are never found.
                var ms = comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                foreach (var m in ms)
                {
                    if (m.Name != methodName)
                    {
                        continue;
                    }

                    // Methods without the attribute are skipped even when name and signature
                    // match.
                    var attr = Attribute.GetCustomAttribute(m, remoteFlag);
                    if (attr == null)
                    {
                        continue;
                    }

                    var paramList = m.GetParameters();
                    if (paramList.Length != argCount)
                    {
                        continue;
                    }

                    bool mismatch = false;
                    for (int i = 0; i < argCount; ++i)
                    {
                        var param = paramList[i];
                        var arg = args[i];
                        // A null element in args makes arg.GetType() throw NullReferenceException.
                        if (!TypeUtil.IsType(arg.GetType(), param.ParameterType))
                        {
                            mismatch = true;
                            break;
                        }
                    }

                    if (mismatch)
                    {
                        continue;
                    }

                    // Search order is component order, then GetMethods order, so an overload on an
                    // earlier component wins. A void method returns null here as well.
                    return m.Invoke(comp, args);
                }
            }

            return null;
        }
    }
}
