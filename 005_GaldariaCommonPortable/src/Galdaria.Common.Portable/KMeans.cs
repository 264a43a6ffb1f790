/*
 * Pluggable pieces for clustering: a distance between two values, and a mean over data points.
 */
using System.Collections.Generic;

namespace KMeansLib
{
    public interface IDistance<in T>
    {
        double GetDistance(T t1, T t2);
    }

    public interface IMeanCalculator<T>
    {
        T GetMean(IEnumerable<DataPoint<T>> t1);
    }
}
