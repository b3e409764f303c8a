// Runs a rider's scene on lines read from standard input, one printed line of results per line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args) => Run(args, Console.In, Console.Out, Console.Error);

    public static int Run(string[] args, TextReader input, TextWriter output, TextWriter error)
    {
        // Exactly one argument, captain or hulk, is accepted; anything else writes the usage line
        // and returns 2 before any input is read.
        if (args.Length != 1 || (args[0] != "captain" && args[0] != "hulk"))
        {
            error.WriteLine("usage: dotnet run --project example -- captain|hulk < example/ride.txt");
            return 2;
        }
        Scene scene = Scene.Build(args[0]);
        CultureInfo invariant = CultureInfo.InvariantCulture;
        string line;
        for (int lineNumber = 1; (line = input.ReadLine()) != null; lineNumber++)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                continue;
            // frames horizontal vertical horizontalMassShift verticalMassShift restart speed roll pitch
            string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            float[] values = new float[fields.Length];
            int frames = 0;
            // A line is good only with exactly nine fields, an integer frame count and a restart
            // field written as 0 or 1, so 1.0 fails; the loop below then stops at the first of
            // fields 1 to 8 that is not a float.
            bool parsed = fields.Length == 9 && int.TryParse(fields[0], NumberStyles.Integer, invariant, out frames)
                && (fields[5] == "0" || fields[5] == "1");
            for (int i = 1; parsed && i < 9; i++)
                parsed = float.TryParse(fields[i], NumberStyles.Float, invariant, out values[i]);
            if (!parsed)
            {
                // A bad line steps nothing and prints nothing to output; the scene keeps its state
                // for the next line, and the exit code stays 0.
                error.WriteLine($"line {lineNumber}: cannot parse \"{line}\"");
                continue;
            }
            scene.Step(frames, values[1], values[2], values[3], values[4], fields[5] == "1", values[6], values[7], values[8]);

            Vector3 angles = scene.rider.transform.localEulerAngles;
            // gaze reads poi01 only when the look-at point equals it exactly; any other point
            // prints camPoint.
            bool gazeAtPoi = Vector3.Distance(scene.animator.lookAtPosition, scene.poi01.position) == 0;
            output.WriteLine(string.Format(invariant,
                "t={0:0.00} lean={1:0.00} moveAlong={2:0.00} reverseSpeed={3:0.00} layer2={4:0.00} layer3={5:0.00} animSpeed={6:0.00} " +
                "bikeSpeed={7:0.0} reverse={8} crashed={9} ragdoll={10} mesh={11} angles=({12:0},{13:0},{14:0}) gaze={15}",
                scene.time, scene.animator.GetFloat("lean"), scene.animator.GetFloat("moveAlong"), scene.animator.GetFloat("reverseSpeed"),
                scene.animator.GetLayerWeight(2), scene.animator.GetLayerWeight(3), scene.animator.speed,
                pro_bike5.bikeSpeed, pro_bike5.isReverseOn, scene.bike.crashed, scene.ragDollCopy != null,
                scene.meshShown, angles.x, angles.y, angles.z, gazeAtPoi ? "poi01" : "camPoint"));
        }
        return 0;
    }
}
