/*
 * Prints one hundred passwords to the console, each from PasswordGenerator.Generate called with 8
 * and 10.
 */
using System;

namespace DataBaseLite.Account
{
    public class RandomPasswordTest
    {
        [STAThread]
        static void Main(string[] args)
        {
            for (int i = 0; i <= 99; i++)
            {
                System.Console.WriteLine(PasswordGenerator.Generate(8, 10));
            }
        }
    }
}
