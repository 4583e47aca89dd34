/*
 * Runs the built example as a child process with a pitch as its command-line values, parses what
 * it prints into presses and sampled frames, and checks each press. Run collects the "Press:"
 * lines, strike-zone lines and frame lines in order, so each zone line and frame line belongs to
 * the latest press before it. The two facts check the countdown, flight, marker and restart
 * sequence, and the conversion of the data's feet into the scene's metres and axes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The example's scene run as a user starts it, with a pitch on its command line.
/// </summary>
public class ExampleTests
{
    private const float FeetPerMetre = 3.28084f;

    /// <summary>
    /// Countdown and button parts are optional because the example prints them only while they
    /// show, and the marker is either a vector or the word hidden; each lazy match stops a vector
    /// at its first closing parenthesis.
    /// </summary>
    private static readonly Regex FrameLine = new(
        @"^(?<time>\S+) s(  countdown (?<countdown>\S+))?  ball (?<ball>\(.*?\))  marker (?<marker>\(.*?\)|hidden)(  button (?<button>\w+))?$");

    [Fact]
    public void EachPressCountsDownFliesTheBallMarksTheCrossingAndOffersARestart()
    {
        List<Press> presses = Run("3.43", "1.53", "3.28", "25.07", "-44.58", "-1.60", "-119.43", "1.20", "0.69",
            "50.00", "6.09", "-0.29", "2.56", "329", "6.72");

        Assert.Equal(new[] { "Start", "Restart" }, presses.Select(press => press.Label));
        Vector3 release = presses[0].Frames[0].Ball;
        foreach (Press press in presses)
        {
            List<Frame> countdown = press.Frames.TakeWhile(frame => frame.Countdown != null).ToList();
            // The example prints every tenth 0.02 s frame, one line each 0.2 s, so the 3 s wait
            // gives 15 lines, and at 0.20 s the countdown reads 2.80.
            Assert.Equal(15, countdown.Count);
            Assert.All(countdown, frame =>
            {
                Assert.Equal($"{3 - frame.Time:0.00}", frame.Countdown);
                Assert.Equal(release, frame.Ball);
                Assert.Null(frame.Marker);
            });

            // The first sample past the zone plane must come after the countdown and show the
            // marker; the button then appears about 2 s later, within one 0.2 s sample either way.
            Frame past = press.Frames.First(frame => frame.Ball.z < press.ZonePosition.z);
            Assert.Null(past.Countdown);
            Assert.NotNull(past.Marker);

            Frame last = press.Frames[^1];
            Assert.Equal("Restart", last.Button);
            Assert.All(press.Frames.SkipLast(1), frame => Assert.Null(frame.Button));
            Assert.InRange(last.Time - past.Time, 1.8f, 2.2f);
        }
    }

    [Fact]
    public void APressLaysOutTheZoneTheReleasePointAndThePlateTarget()
    {
        // Extension is chosen so that release falls 0.05 s before the 50 ft point on the data's path.
        const double t = -0.05;
        // With these values releaseY is 50 + 6.5 + 0.035 = 56.535 ft, so the extension passed is
        // 3.965 ft; "R" with the invariant culture writes it with a dot and full precision.
        double ax = -5, ay = 28, az = -30, vx = 4, vy = -130, vz = -3, x50 = -1.5, y50 = 50, z50 = 5.5;
        double releaseY = y50 + vy * t + ay * t * t / 2;
        List<Press> presses = Run("3.6", "1.6", $"{ax}", $"{ay}", $"{az}", $"{vx}", $"{vy}", $"{vz}", $"{x50}", $"{y50}",
            $"{z50}", "0.5", "2", "200", (60.5 - releaseY).ToString("R", CultureInfo.InvariantCulture));

        Press press = presses[0];
        // The height is top minus bottom in metres, 2 ft ≈ 0.6096 m, and the zone's centre sits
        // half of that above the bottom.
        float height = (3.6f - 1.6f) / FeetPerMetre;
        AssertNear(new Vector3(0.43f, height, 0.01f), press.ZoneScale);
        AssertNear(new Vector3(0, 1.6f / FeetPerMetre + height / 2, 1.417f / FeetPerMetre), press.ZonePosition);

        // The data's second axis runs toward the plate and its third is height, so they land on
        // the scene's z and y.
        var expectedRelease = new Vector3(
            (float)(x50 + vx * t + ax * t * t / 2),
            (float)(z50 + vz * t + az * t * t / 2),
            (float)releaseY);
        AssertNear(expectedRelease * (1 / FeetPerMetre), press.Frames[0].Ball);

        Vector3? marker = press.Frames.First(frame => frame.Marker != null).Marker;
        // The marker is expected at the twelfth and thirteenth values, 0.5 ft and 2 ft, at the
        // zone's depth of 1.417 ft.
        AssertNear(new Vector3(0.5f, 2f, 1.417f) * (1 / FeetPerMetre), marker.Value);
    }

    private static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 1e-3f);
        Assert.Equal(expected.y, actual.y, 1e-3f);
        Assert.Equal(expected.z, actual.z, 1e-3f);
    }

    /// <summary>
    /// Starts the example with values on its command line and reads back each press and its frames.
    /// </summary>
    private static List<Press> Run(params string[] values)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
        start.ArgumentList.Add(typeof(Program).Assembly.Location);
        foreach (string value in values)
        {
            start.ArgumentList.Add(value);
        }

        using Process process = Process.Start(start);
        // Output is read while the process runs, so a full pipe cannot stall it before it exits.
        Task<string> output = process.StandardOutput.ReadToEndAsync();
        bool exited = process.WaitForExit(60_000);
        if (!exited)
        {
            process.Kill();
        }
        Assert.True(exited, "the example did not finish within a minute");
        Assert.Equal(0, process.ExitCode);

        var presses = new List<Press>();
        // A trailing carriage return is stripped so Windows line ends still match the prefixes and
        // the frame pattern.
        foreach (string line in output.Result.Split('\n').Select(line => line.TrimEnd('\r')))
        {
            if (line.StartsWith("Press: "))
            {
                presses.Add(new Press { Label = line["Press: ".Length..] });
            }
            else if (line.StartsWith("Strike zone scale "))
            {
                MatchCollection vectors = Regex.Matches(line, @"\(.*?\)");
                presses[^1].ZoneScale = ParseVector(vectors[0].Value);
                presses[^1].ZonePosition = ParseVector(vectors[1].Value);
            }
            else if (FrameLine.Match(line) is { Success: true } frame)
            {
                string marker = frame.Groups["marker"].Value;
                presses[^1].Frames.Add(new Frame(
                    float.Parse(frame.Groups["time"].Value, CultureInfo.InvariantCulture),
                    frame.Groups["countdown"].Success ? frame.Groups["countdown"].Value : null,
                    ParseVector(frame.Groups["ball"].Value),
                    marker == "hidden" ? null : ParseVector(marker),
                    frame.Groups["button"].Success ? frame.Groups["button"].Value : null));
            }
        }
        return presses;
    }

    private static Vector3 ParseVector(string text)
    {
        float[] parts = text.Trim('(', ')').Split(", ").Select(part => float.Parse(part, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(parts[0], parts[1], parts[2]);
    }

    /// <summary>
    /// One press of the button: the label it showed, the strike zone it laid out and the frames that followed.
    /// </summary>
    private sealed class Press
    {
        public string Label;
        public Vector3 ZoneScale;
        public Vector3 ZonePosition;
        public readonly List<Frame> Frames = new();
    }

    private sealed record Frame(float Time, string Countdown, Vector3 Ball, Vector3? Marker, string Button);
}
