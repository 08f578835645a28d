namespace Partner
{
    /// <summary>
    /// The child and each of its mood states: they hear canvas group messages and, as body message
    /// receivers, the touches on the child's body.
    /// </summary>
    public interface ICharacter : Lantaro.MyChild.IBodyMessage
    {
        void OnMessage(CanvasGroupMessage type);
    }
}
