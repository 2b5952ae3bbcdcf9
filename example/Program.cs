// Plays Unity's part: example/play.txt lists the commands, one a line.
using System;
using UnityEngine;

// A missing or non-integer level prints the usage line and exits with 1.
if (args.Length == 0 || !int.TryParse(args[0], out var level))
{
    Console.WriteLine("usage: LEVEL [PASSENGERS] < commands (enter NAME, wait SECONDS, move NAME X Y, release NAME, hit TAG)");
    return 1;
}
var scene = new Scene(level, args.Length > 1 ? int.Parse(args[1]) : 0);
Console.WriteLine(scene.Describe());
string line;
// Reads commands until end of input, echoing each non-blank one before the scene's reply.
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) continue;
    Console.WriteLine("> " + line);
    Console.WriteLine(scene.Command(line));
}
return 0;
