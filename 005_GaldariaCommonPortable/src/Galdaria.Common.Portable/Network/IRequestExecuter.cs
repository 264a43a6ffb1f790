/*
 * Runs a supplied asynchronous API call whose result type must derive from ResponseDtoBase.
 */
using System;
using System.Threading.Tasks;

using Galdaria.Common.Portable.Models.Base;

namespace Galdaria.Common.Portable.Network
{
    public interface IRequestExecuter
    {
        Task<T> ExecuteRequest<T>(Func<Task<T>> api) where T : ResponseDtoBase;
    }
}
