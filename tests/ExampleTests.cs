/*
 * Feeds Program.Run a small ride for the hulk through string readers and compares every printed
 * line and the error text.
 */
using System;
using System.IO;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void PrintsEachLineAndReportsBadOnes()
    {
        StringWriter output = new StringWriter(), error = new StringWriter();
        // A comment, a blank, 30 frames of steering and throttle, a line whose restart field is 2,
        // then 20 frames rolled to 90.
        string ride = "# steer and throttle, a bad restart value, fall over\n\n30 -0.5 1 0 0 0 2.5 0 0\n5 0 0 0 0 2 0 0 0\n20 0 0 0 0 0 0 90 0\n";
        Assert.Equal(0, Program.Run(new[] { "hulk" }, new StringReader(ride), output, error));

        // The second result's t=0.83 is 50 frames, 30 plus 20; the bad line added none.
        Assert.Equal(new[]
        {
            "t=0.50 lean=-0.50 moveAlong=1.00 reverseSpeed=0.00 layer2=0.00 layer3=0.40 animSpeed=1.00 bikeSpeed=9.0 " +
                "reverse=False crashed=False ragdoll=False mesh=True angles=(0,0,0) gaze=camPoint",
            "t=0.83 lean=0.00 moveAlong=0.33 reverseSpeed=0.00 layer2=0.00 layer3=0.40 animSpeed=1.00 bikeSpeed=0.0 " +
                "reverse=False crashed=True ragdoll=True mesh=False angles=(0,0,90) gaze=camPoint"
        }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        Assert.Equal("line 4: cannot parse \"5 0 0 0 0 2 0 0 0\"", error.ToString().Trim());
        Assert.Equal(2, Program.Run(new[] { "rider" }, new StringReader(""), output, error));
    }
}
