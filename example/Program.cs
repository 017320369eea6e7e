using System;

namespace Example
{
    /// <summary>
    /// `dotnet run --project example -- job [input.json]`: runs one job; with no job, lists them.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !Jobs.All.ContainsKey(args[0]))
            {
                Console.WriteLine(args.Length == 0 ? "Jobs:" : "Unknown job '" + args[0] + "'. Jobs:");
                foreach (var job in Jobs.All)
                {
                    Console.WriteLine("  " + job.Key + " [input]  " + job.Value.Description);
                }
                return args.Length == 0 ? 0 : 1;
            }
            Jobs.Run(args[0], args.Length > 1 ? args[1] : null, Console.Out);
            return 0;
        }
    }
}
