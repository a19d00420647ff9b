// Part of the stand-in for Visual Studio (the host program, which is not rebuilt here): one object of
// any Visual Studio interface, answering from a table of its members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace VisualStudioHost
{
    /// <summary>
    /// An object of any interface. A property reads and writes its entry in Members; a method
    /// returns its entry, or calls it when the entry is a Func over the arguments (which it may
    /// change, for out parameters). A member that has no entry throws, so nothing is answered by chance.
    /// </summary>
    public class Fake : DispatchProxy
    {
        public Dictionary<string, object> Members { get; private set; }

        /// <summary>Creates an object of T from name and value pairs.</summary>
        public static T Of<T>(params object[] members)
        {
            T proxy = Create<T, Fake>();
            Fake fake = (Fake)(object)proxy;
            fake.Members = new Dictionary<string, object>();
            for (int i = 0; i < members.Length; i += 2)
                fake.Members[(string)members[i]] = members[i + 1];
            return proxy;
        }

        /// <summary>The members table of an object made by Of.</summary>
        public static Dictionary<string, object> MembersOf(object proxy)
        {
            return ((Fake)proxy).Members;
        }

        /// <summary>A member that returns f applied to the arguments.</summary>
        public static Func<object[], object> Call(Func<object[], object> f)
        {
            return f;
        }

        /// <summary>A GetEnumerator member over the items.</summary>
        public static Func<object[], object> Enumerate(IEnumerable items)
        {
            return args => items.GetEnumerator();
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            string name = method.Name;
            if (name.StartsWith("set_"))
            {
                Members[name.Substring(4)] = args[args.Length - 1];
                return null;
            }
            if (name.StartsWith("get_"))
                name = name.Substring(4);
            object member;
            if (!Members.TryGetValue(name, out member))
                throw new NotSupportedException("The Visual Studio stand-in has no " + method.DeclaringType.Name + "." + name);
            var call = member as Func<object[], object>;
            return call != null ? call(args) : member;
        }
    }
}
