/*
 * The aspect ratios an image can take: 1:1, 16:9 and 4:3.
 */
namespace Analytic.Schools.Wpf;

public enum ImageAspectRatios
{
    OneByOne,
    SixteenByNine,
    FourByThree
}
