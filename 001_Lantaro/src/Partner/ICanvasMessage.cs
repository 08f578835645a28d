namespace Partner
{
    /// <summary>
    /// Receives the show/hide messages of a canvas group.
    /// </summary>
    public interface ICanvasMessage : PRIBEVAN.IMessageReceiver<CanvasGroupMessage>
    {
    }
}
