/*
 * Two shapes of the app's product catalog: a protobuf-serialized form carrying the time it was
 * last updated from the server, and a transfer form that adds subscription regions.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Galdaria.Common.Portable.InAppStore.ProductDescriptionModel;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    [ProtoContract]
	public interface IAppProductsDescription
    {
        /// <summary>
        /// Member numbers 1, 2, 3 and 5 are the stored identity of these properties; changing them
        /// makes previously saved data unreadable.
        /// </summary>
        [ProtoMember(1)]
        List<ProductDescription> ProductDescriptions { get; set; }
        [ProtoMember(2)]
        int Version { get; set; }
        [ProtoMember(3)]
        DateTime UtcTimeLastUpdatedFromServer { get; set; }
        [ProtoMember(5)]
        string ProductServerAddress { get; set; }
    }

    public interface IAppProductsDescriptionDto
    {
        int Version { get; set; }
        List<ProductDescriptionDto> ProductDescriptions { get; set; }
        string ProductServerAddress { get; set; }
        /// <summary>
        /// Stored as a list of pairs rather than a dictionary, so duplicate keys can occur.
        /// </summary>
        List<KeyValuePair<string, string>> SubscriptionRegions { get; set; }

    }
}
