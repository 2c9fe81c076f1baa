/*
 * A tweak entry giving the soft currency price of one paint colour; it holds data only and has no
 * logic.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarCustomization
{
    [DataClass("Car Paint Customization")]
    public sealed class CarPaintCustomization : DataContainer
    {
        [Data("Color")]
        public CarColorType Color;

        [Data("Soft Currency Price")]
        public uint SoftCurrenctPrice;
    }
}
