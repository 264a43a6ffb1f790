/*
 * Adds a single typed Data payload to the common response status fields.
 */
namespace Galdaria.Common.Portable.Models.Base
{
    public class BaseResponseDto<T> : ResponseDtoBase
    {
        public T Data { get; set; }
    }
}
