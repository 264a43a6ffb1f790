/*
 * Carries one page of items; PageRows counts this page, TotalRows the full result.
 */
using System.Collections.Generic;

namespace Galdaria.Common.Portable.Models.Base
{
    public class ListResponseDtoBase<T> : ResponseDtoBase
    {
        public List<T> Data { get; set; } = new List<T>();

        public int PageRows => Data.Count;

        public int TotalRows { get; set; }
    }

}
