/*
 * Service states that match the IsAsleep, IsWaking and IsSetup checks of IService; Asleep is the
 * zero default.
 */
using PRIBEVAN.Utils;
using UnityEngine;

namespace PRIBEVAN
{
    public enum ServiceState
    {
        Asleep,
        Waking,
        Setup
    }
}
