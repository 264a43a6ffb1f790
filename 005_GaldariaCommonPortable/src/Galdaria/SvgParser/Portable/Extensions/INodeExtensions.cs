/*
 * Flattens a node tree into one list using a work queue. It takes the front entry, records it and
 * appends its children behind the waiting entries, so the order is breadth-first: the root, then
 * its children, then grandchildren.
 */
using System.Collections.Generic;
using System.Linq;
using Bravador.SvgForXaml;

using Bravador.SvgForXaml.Interfaces;

namespace Galdaria.SvgParser.Portable.Extensions
{
    public static class INodeExtensions
    {
        public static List<INode> Flatten(this INode node)
        {
            var result = new List<INode>();
            var queue = new List<INode>() { node };

            while (queue.Any())
            {
                var element = queue.First();
                queue.Remove(element);
                result.Add(element);

                if (element?.ChildNodes?.Any() == true)
                {
                    queue.AddRange(element.ChildNodes);
                }
            }

            return result;
        }
    }
}
