// Stand-in for the address translator tool's installer: says which version it installed, and exits 0.
using System;
using System.Reflection;

static class Program
{
    static void Main()
    {
        Console.WriteLine("AddressTranslatorTool " + Assembly.GetExecutingAssembly().GetName().Version.ToString(3) + " installed.");
    }
}
