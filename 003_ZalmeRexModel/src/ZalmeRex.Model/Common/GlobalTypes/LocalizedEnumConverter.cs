/*
 * Converts values of exactly its enum type to strings with each underscore replaced by a space, so
 * Drop_off_or_Collection_Point reads "Drop off or Collection Point"; other target types or values
 * go to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Converts an enum member to its display text, underscores read as spaces
    /// </summary>
    public class LocalizedEnumConverter : EnumConverter
    {
        public LocalizedEnumConverter(Type type) : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                return value.ToString().Replace('_', ' ');
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
