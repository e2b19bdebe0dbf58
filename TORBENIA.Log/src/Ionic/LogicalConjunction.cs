/*
 * Ways to join conditions: none, and, or, or exclusive or.
 */
namespace Ionic
{
    internal enum LogicalConjunction
    {
        NONE,

        AND,

        OR,

        XOR
    }
}
