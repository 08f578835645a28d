/*
 * Defines weather, season and room-location enums.
 */
using System;
using PRIBEVAN;

namespace Lantaro.MyChild
{ 
	[TypeAlias]
	public enum Weather
	{
        Snow,
        Sun,
        Rain
    }

    [TypeAlias]
    public enum Season
    {
        Summer,
        Autumn,
        Winter,
        Spring
    }

    /// <summary>
    /// Each room is its own bit, so several rooms combine in one value: Kitchen | KitchenTable is 2
    /// | 4 = 6. None is zero, so HasFlag(None) is true for any value and cannot detect the empty
    /// set; comparing with == None can.
    /// </summary>
    [Flags]
	public enum RoomLocation
	{
        LivingRoom          = 1 << 0,
        Kitchen             = 1 << 1,
        KitchenTable        = 1 << 2,
        KitchenCounter      = 1 << 3,
        Bedroom             = 1 << 4,
        BedroomCloset       = 1 << 5,
        BedroomBed          = 1 << 6,
        Bathroom            = 1 << 7,
        BathroomSink        = 1 << 8,
        BathroomTub         = 1 << 9,
        Outside             = 1 << 10,
        OutsideStore        = 1 << 11,
        SchoolRoad          = 1 << 12,
        Outside2            = 1 << 13,
        Lake                = 1 << 14,
        Forest              = 1 << 15,
        WorkRoom            = 1 << 16,
        GrandparentsInside  = 1 << 17,
        GrandparentsOutside = 1 << 18,
        Train               = 1 << 19,
        SchoolYard          = 1 << 20,
        /// <summary>
        /// No room flagged.
        /// </summary>
        None                = 0
	}
}
