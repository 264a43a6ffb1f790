/*
 * Declares the easing contract bound to a Java interface: three methods that each map four doubles
 * to one double, registered by JNI name and signature so the runtime can route calls between Java
 * and managed code.
 */
using System;
using Android.Runtime;

namespace Norlarix.EasingLib
{
    [Register("it/norlarix/android/library/easing/Easing", "", "Norlarix.EasingLib.IEasingInvoker")]
    public interface IEasing : IJavaObject, IDisposable
    {
        [Register("easeIn", "(DDDD)D", "GetEaseIn_DDDDHandler:Norlarix.EasingLib.IEasingInvoker, AndroidEasing")]
        double EaseIn(double time, double start, double end, double duration);
        [Register("easeOut", "(DDDD)D", "GetEaseOut_DDDDHandler:Norlarix.EasingLib.IEasingInvoker, AndroidEasing")]
        double EaseOut(double time, double start, double end, double duration);
        [Register("easeInOut", "(DDDD)D", "GetEaseInOut_DDDDHandler:Norlarix.EasingLib.IEasingInvoker, AndroidEasing")]
        double EaseInOut(double time, double start, double end, double duration);
    }
}
