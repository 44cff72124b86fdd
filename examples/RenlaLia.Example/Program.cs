using System;

namespace RenlaLia.Example
{
    /// <summary>
    /// Prints each command-line argument encoded by the four Code128Fonts methods.
    /// </summary>
    internal static class Program
    {
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                Console.WriteLine("A: " + Code128Fonts.Code128A(arg));
                Console.WriteLine("B: " + Code128Fonts.Code128B(arg));
                Console.WriteLine("C: " + Code128Fonts.Code128C(arg, true));
                Console.WriteLine("Auto: " + Code128Fonts.Code128Auto(arg));
            }
        }
    }
}
