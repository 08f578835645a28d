/*
 * A custom message that carries three floats, delivered through TestFloat.
 */
namespace PRIBEVAN
{
    public interface ITestFloatMessageLargeArgs : ICustomMessage< float, float, float >
    {
        void TestFloat( float testFloatArg1, float testFloatArg2, float testFloatArg3 );
    }
}
