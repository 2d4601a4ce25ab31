/*
 * Five winding rules with fixed values zero to four, EvenOdd through AbsGeqTwo.
 */
namespace LibTessDotNet
{
    public enum WindingRule
    {
        EvenOdd = 0,
        NonZero = 1,
        Positive = 2,
        Negative = 3,
        AbsGeqTwo = 4
    }
}
