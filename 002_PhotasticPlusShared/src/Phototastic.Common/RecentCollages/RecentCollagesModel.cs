using System.Collections.Generic;
using ProtoBuf;

namespace Phototastic.Common.RecentCollages
{
    [ProtoContract]
    public class RecentCollagesModel
    {
        /// <summary>The saved collages, the most recently saved first.</summary>
        [ProtoMember(1)]
        public List<RecentCollageModel> Collages { get; set; } = new List<RecentCollageModel>();
    }
}
