/*
 * Server response envelope carrying an error text, a status code and an error flag.
 */
namespace Galdaria.Common.Portable.Models.Base
{
    public interface IResponseDtoBase
    {
        string Error { get; set; }
        int StatusCode { get; set; }
        bool HasError { get; }
    }
}
