namespace Model.Localisation
{
    /// <summary>
    /// A text (V) named by a key (N).
    /// </summary>
    public class StringKeyPair : INamed
    {
        public string N { get; set; }

        public string V { get; set; }
    }
}
