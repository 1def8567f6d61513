/*
 * Bit flags classifying food items; one dish may carry several.
 */
using System;

namespace Configs
{
    [Flags]
    public enum FoodFeature
    {
        None = 0,

        Meal = 1,

        Drink = 2,

        Special = 4
    }
}
