/*
 * Three schedule codes, TACKSCHEDULE, XWELDSCHEDULE and YWELDSCHEDULE, numbered one to three.
 */
namespace GarsaRix
{
    internal enum HF25SCHEDULE
    {
        TACKSCHEDULE = 1,
        XWELDSCHEDULE = 2,
        YWELDSCHEDULE = 3
    };
}
