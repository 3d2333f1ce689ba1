// The start: plays Unity's part for the game's scripts. Commands come from the file named as the
// first argument, else from standard input; see README.md for the list.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Host host = new Host();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            try
            {
                string output = host.Run(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
        }
        return 0;
    }
}
