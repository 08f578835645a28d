/*
 * Exposes a settable integer order.
 */
namespace PRIBEVAN.Storage
{
    public interface IOrdered
    {
        int Order { get; set; }
    }
}
