/*
 * Returns up to 30 grid templates whose tile counts are closest to a requested count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.Environment;

namespace Phototastic.Common.CollageStore
{
	public class NormalCollageDescriptionFinder
	{
		public static List<CollageTemplate> GetSimilarCollagesFromNumberOfTiles(int count)
		{ 
			var all = CommonAppEnvironment.Current.GridTemplates;
			// Counts above the last template's tile count are capped: with the last at 9 and a
			// count of 12, 9-tile templates rank first, and the stable OrderBy keeps list order
			// for ties.
			var numFiles = Math.Min(count, all.Last().NumTiles);
			var ordered = all.OrderBy(x => Math.Abs(x.NumTiles - numFiles)); 
			return ordered.Take(30).ToList();
		}
	}
}
