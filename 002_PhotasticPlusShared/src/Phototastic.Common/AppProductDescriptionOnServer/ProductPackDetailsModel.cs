/*
 * Settable data holder for a product pack's display text and sample images; the list is null until
 * assigned.
 */
using System.Collections.Generic;

namespace Phototastic.Common.AppProductDescriptionOnServer
{
    public class ProductPackDetailsModel
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public List<string> SampleImageList { get; set; }
    }
}
