/*
 * Enumerates the comparison choices offered for string, number and date fields. Each member
 * carries a CompareVariant attribute holding two Russian captions and an SQL condition template;
 * string members also carry a value pattern.
 */
using GALRIRIX.Common.DataMap;
namespace GALRIRIX.Filters.Common
{
    public enum CompareStringVariants
    {
        /// <summary>
        /// The fourth argument wraps the entered value in SQL LIKE wildcards. For example, "abc"
        /// gives %abc% with Like, abc% with StartWith and %abc with EndWith, while Equal keeps it
        /// as is.
        /// </summary>
        [CompareVariant("содержит значение", "содержит '{0}'", "{0} LIKE {1}", "%{0}%")]
        Like,
        [CompareVariant("начинается с", "начинается с '{0}'", "{0} LIKE {1}", "{0}%")]
        StartWith,
        [CompareVariant("заканчивается на", "заканчивается на '{0}'", "{0} LIKE {1}", "%{0}")]
        EndWith,
        [CompareVariant("равно", "равно '{0}'", "{0}={1}", "{0}")]
        Equal,
    }

    public enum CompareNumberVariants
    {
        [CompareVariant("равно", "равно {0}", "{0} = {1}")]
        Equal,
        [CompareVariant("больше", "больше {0}", "{0} > {1}")]
        More,
        [CompareVariant("больше или равно", "больше или равно {0}", "{0} >= {1}")]
        MoreOrEqual,
        [CompareVariant("меньше", "меньше {0}", "{0} < {1}")]
        Less,
        [CompareVariant("меньше или равно", "меньше или равно {0}", "{0} <= {1}")]
        LessOrEqual,
        /// <summary>
        /// Interval needs two bounds, so its SQL template has three placeholders where the other
        /// members have two.
        /// </summary>
        [CompareVariant("в интервале", "в интервале между {0} и {1}", "({0} BETWEEN {1} AND {2})")]
        Interval,
        [CompareVariant("не равно", "не равно {0}", "{0} <> {1}")]
        NotEqual
    }

    public enum CompareDateVariants
    {
        [CompareVariant("точная дата", "равно {0}", "{0} = {1}")]
        Equal,
        [CompareVariant("позже или равно определенной дате", "позже или равно {0}", "{0} >= {1}")]
        MoreEqual,
        [CompareVariant("раньше или равно определенной дате", "раньше или равно {0}", "{0} <= {1}")]
        LessEqual,
        [CompareVariant("в интервале дат", "в интервале между {0} и {1}", "({0} BETWEEN {1} AND {2})")]
        Interval
    }
}
