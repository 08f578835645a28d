using PRIBEVAN;

namespace Lantaro.MyChild.Model
{   
    /// <summary>
    /// Implemented by events controling the character's outfit. 
    /// </summary>
    public interface IClothesEvent : IGameEvent
    {
        /// <summary>
        /// Returns the name of the clothes to be put into the game context.
        /// </summary>
        string ClothesToEquip { get; set; }
    }
}
