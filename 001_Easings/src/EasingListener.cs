/*
 * Adapts three managed delegates into an object that derives from Java.Lang.Object and implements
 * IEasing, so it can be handed across the Java bridge. Each Ease method passes its four arguments
 * unchanged to the matching delegate.
 */
using System;
using Norlarix.EasingLib;

namespace Norlarix.EasingLib
{
    public sealed class EasingListener : Java.Lang.Object, IEasing
    {
        private readonly Func<double, double, double, double, double> _easeInFunc;
        private readonly Func<double, double, double, double, double> _easeInOutFunc;
        private readonly Func<double, double, double, double, double> _easeOutFunc;

        public EasingListener(Func<double, double, double, double, double> easeInFunc, Func<double, double, double, double, double> easeInOutFunc, Func<double, double, double, double, double> easeOutFunc)
        {
            _easeInFunc = easeInFunc;
            _easeInOutFunc = easeInOutFunc;
            _easeOutFunc = easeOutFunc;
        }

        /// <summary>
        /// A delegate left null makes its method return 0 rather than throw. For example, with only
        /// an ease-in delegate set, EaseInOut(1, 0, 10, 2) returns 0 while EaseIn(1, 0, 10, 2)
        /// still calls that delegate.
        /// </summary>
        public double EaseIn(double time, double start, double end, double duration) => _easeInFunc?.Invoke(time, start, end, duration) ?? 0;
        public double EaseInOut(double time, double start, double end, double duration) => _easeInOutFunc?.Invoke(time, start, end, duration) ?? 0;
        public double EaseOut(double time, double start, double end, double duration) => _easeOutFunc?.Invoke(time, start, end, duration) ?? 0;
    }
}
