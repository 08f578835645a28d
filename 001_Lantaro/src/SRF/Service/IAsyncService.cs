/*
 * Service exposing only whether it has finished loading.
 */
using UnityEngine;

namespace SRF.Service
{
    public interface IAsyncService
    {
        bool IsLoaded { get; }
    }
}
