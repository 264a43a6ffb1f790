/*
 * Holds an arbitrary .NET object in a Java.Lang.Object subclass, exposed through Object.
 */
using Java.Lang;

namespace Galdaria.Common.Platform.CSharpCompatibility
{
    public class JObjectWrapper : Object
    {
        public object Object { get; set; }
    }
}
