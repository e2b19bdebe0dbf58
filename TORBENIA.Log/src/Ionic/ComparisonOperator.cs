/*
 * Comparison operators, each carrying a DescriptionAttribute with its symbol text, such as ">="
 * for GreaterThanOrEqualTo, with values running from 0 to 5.
 */
using System.ComponentModel;

namespace Ionic
{
    internal enum ComparisonOperator
    {
        [DescriptionAttribute(">")]
        GreaterThan = 0,

        [DescriptionAttribute(">=")]
        GreaterThanOrEqualTo = 1,

        [DescriptionAttribute("<")]
        LesserThan = 2,

        [DescriptionAttribute("<=")]
        LesserThanOrEqualTo = 3,

        [DescriptionAttribute("=")]
        EqualTo = 4,

        [DescriptionAttribute("!=")]
        NotEqualTo = 5
    }
}
