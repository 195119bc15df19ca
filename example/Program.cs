// The host's start: builds the scene, keeps the save in playerprefs.txt in the working folder, and
// plays the commands typed on the terminal or piped in, one a line.
using System;

Host host = new Host("playerprefs.txt", Console.Out);
Console.WriteLine("Ready. Commands: press METHOD [ARG], hold SECONDS, tap, back, wait SECONDS, ui on|off, slot N, show.");
string line;
while ((line = Console.ReadLine()) != null) {
    if (Console.IsInputRedirected) {
        Console.WriteLine("> " + line);
    }
    try {
        host.Execute(line);
    } catch (Exception e) {
        Console.WriteLine("error: " + e.Message);
    }
}
