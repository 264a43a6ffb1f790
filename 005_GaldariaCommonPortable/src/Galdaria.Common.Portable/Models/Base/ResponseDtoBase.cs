/*
 * Status and error fields shared by responses, with two flags derived from them.
 */
namespace Galdaria.Common.Portable.Models.Base
{
    public class ResponseDtoBase : IResponseDtoBase
    {
        public string Error { get; set; }

        public int StatusCode { get; set; }

        public bool IsUnauthorized { get => StatusCode == 401; }

        /// <summary>
        /// A status of 404 with an empty Error still counts as an error.
        /// </summary>
        public bool HasError { get => !string.IsNullOrEmpty(Error) || StatusCode >= 400;  }

        public string StatusMessage { get; set; }
    }
}
