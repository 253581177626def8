/*
 * String extension that parses an enum member by its exact name and returns the given default when
 * TEnum does not define that name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Utils
{
    public static TEnum ToEnum<TEnum>(this string strEnumValue, TEnum defaultValue)
    {
        if (!Enum.IsDefined(typeof(TEnum), strEnumValue))
        {
            return defaultValue;
        }

        return (TEnum)Enum.Parse(typeof(TEnum), strEnumValue);
    }
}
