/*
 * Reads fifteen pitch values by fixed position from a list of command-line strings. Each value
 * falls back to its built-in default when it is missing or cannot be converted. The constructor
 * copies the list, then fills every read-only property through GetArgValue, logging each outcome.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class PitchData
{
    private readonly int _autoArgAmount;

    private readonly IReadOnlyList<string> _args;

    public PitchData(IEnumerable<string> args, int autoArgAmount)
    {
        // The first autoArgAmount entries are skipped; GameManager passes 1, so the program name
        // that begins GetCommandLineArgs is ignored.
        _autoArgAmount = autoArgAmount;
        _args = args.ToList();

        Debug.Log($"Receiving {_args.Count} args...");

        StrikeZoneTop = GetArgValue(0, 3.4293709f);
        StrikeZoneBot = GetArgValue(1, 1.5298227f);
        Ax50 = GetArgValue(2, 3.2760255f);
        Ay50 = GetArgValue(3, 25.071642f);
        Az50 = GetArgValue(4, -44.57971f);
        Vx50 = GetArgValue(5, -1.6025907f);
        Vy50 = GetArgValue(6, -119.433624f);
        Vz50 = GetArgValue(7, 1.2015507f);
        X50 = GetArgValue(8, 0.6941539f);
        Y50 = GetArgValue(9, 50.004654f);
        Z50 = GetArgValue(10, 6.0914426f);
        X0 = GetArgValue(11, -0.2853039f);
        Z0 = GetArgValue(12, 2.5616477f);
        SpinDirection = GetArgValue(13, 329f);
        Extension = GetArgValue(14, 6.7237906f);
    }

    public float StrikeZoneTop { get; }
    public float StrikeZoneBot { get; }

    public float Ax50 { get; }
    public float Ay50 { get; }
    public float Az50 { get; }
    public float Vx50 { get; }
    public float Vy50 { get; }
    public float Vz50 { get; }
    public float X50 { get; }
    public float Y50 { get; }
    public float Z50 { get; }
    public float X0 { get; }
    public float Z0 { get; }

    public float SpinDirection { get; }
    public float Extension { get; }

    private T GetArgValue<T>(int index, T defaultValue)
    {
        // Values are positional. With args [name, "3.5"] and autoArgAmount 1, index 0 reads
        // position 1 and gives 3.5, while index 1 reads position 2, which is past the count, and
        // takes its default.
        var argPos = index + _autoArgAmount;

        if (argPos >= _args.Count)
        {
            // Each outcome is written to both the Unity log and standard output.
            Debug.Log($"User argument at index {index} not found. Defaulting to '{defaultValue}'");
            Console.WriteLine($"User argument at index {index} not found. Defaulting to '{defaultValue}'");

            return defaultValue;
        }

        try
        {
            // The invariant culture reads a dot as the decimal separator whatever the machine's locale.
            var result = (T)Convert.ChangeType(_args[argPos], typeof(T), CultureInfo.InvariantCulture);

            Debug.Log($"User argument at index {index} found with value '{result}.");
            Console.WriteLine($"User argument at index {index} found with value '{result}.");

            return result;
        }
        catch (Exception ex) when (ex is InvalidCastException or ArgumentOutOfRangeException or FormatException)
        {
            Debug.Log($"User argument at index {index} failed conversion to '{typeof(T)}'. Defaulting to '{defaultValue}'");
            Console.WriteLine($"User argument at index {index} failed conversion to '{typeof(T)}'. Defaulting to '{defaultValue}'");

            return defaultValue;
        }
    }
}
