// Starts the game and reads the player's commands from standard input, one a line, until it ends
// (see README: wait, tap, hold, press, key, click, ads, show). Prints what the commands print.
using System;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var host = new Host();
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string output = host.Execute(line);
                if (output.Length > 0)
                    Console.WriteLine(output);
            }
        }
    }
}
