// Stand-in for the address translator tool: the updater only reads this program's product version.
using System;
using System.Reflection;

static class Program
{
    static void Main()
    {
        Console.WriteLine("AddressTranslatorTool " + Assembly.GetExecutingAssembly().GetName().Version.ToString(3));
    }
}
