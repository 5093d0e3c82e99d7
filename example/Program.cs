/*
 * Loads a level-labels file with the culture given on the command line and prints the label and
 * value for one attribute and level.
 */
using System;
using System.Globalization;
using BRASATEC.Files.Readers.Conjoint.LevelLabels;

// Usage: FILE CULTURE ATTRIBUTE LEVEL (attribute and level 0-based)
CultureInfo cultureInfo = new CultureInfo(args[1]);
LevelLabelsFileReader reader;

try
{
    reader = new LevelLabelsFileReader(args[0], cultureInfo);
}
catch (Exception e)
{
    Console.WriteLine(e.Message);
    // A file that fails to load prints the exception message and exits with code 1.
    return 1;
}

if (reader.Query(int.Parse(args[2]), int.Parse(args[3]), out string label, out double value))
    Console.WriteLine(label + " = " + value.ToString(cultureInfo));
else
    Console.WriteLine("not found");

return 0;
