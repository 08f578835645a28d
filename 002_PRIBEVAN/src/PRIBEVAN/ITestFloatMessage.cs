/*
 * A custom message that carries one float, delivered through TestFloat.
 */
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    public interface ITestFloatMessage : ICustomMessage< float >
    {
        void TestFloat( float testFloatArg1 );
    }
}
