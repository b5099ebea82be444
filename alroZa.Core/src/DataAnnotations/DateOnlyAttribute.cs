/*
 * Validates that a property holds a date without a time of day. Null passes, a DateTime or
 * DateTimeOffset passes only when its time part is midnight, and every other value fails.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace alroZa.Core.DataAnnotations;

[AttributeUsage(AttributeTargets.Property)]
public sealed class DateOnlyAttribute : ValidationAttribute
{
    public override bool IsValid(object? value)
    {
        if (value == null)
        {
            return true;
        }

        if (value is DateTime dateTime)
        {
            if (dateTime.Date == dateTime)
            {
                // A date
                return true;
            }
        }

        if (value is DateTimeOffset dateTimeOffset)
        {
            // Compares against the offset's own clock time, so midnight at any offset passes,
            // whatever the UTC instant.
            if (dateTimeOffset.Date == dateTimeOffset.DateTime)
            {
                return true;
            }
        }

        // Any other type, such as a string, fails.
        return false;
    }

    public override string FormatErrorMessage(string name)
    {
        return string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' must be a Date only", name);
    }
}
