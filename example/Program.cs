/*
 * Shows typical calls into the library: it builds errors and prints their code names and resolved
 * texts, and turns a non-zero error into a caught VeriStandException. It also round-trips a 2x3
 * matrix through DataArray and splits a node path and joins it back.
 */
using System;

namespace NationalInstruments.VeriStand.Example
{
    /// <summary>
    /// Uses the library as a caller does: errors, their texts, DataArray and node paths.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var error = new Error(ErrorCode.NotDeployed, "no system definition on target");
            // The first placeholder prints the ErrorCode name through Error.ToString.
            // ResolvedErrorMessage looks up text for the current culture and then appends the raw
            // message.
            Console.WriteLine("Error {0}: {1}", error, error.ResolvedErrorMessage);

            try
            {
                // ThrowIfError throws only when the code is non-zero. The catch turns the code
                // back into an Error so that it prints by name.
                new Error(ErrorCode.Timeout, "waited 10 s").ThrowIfError();
            }
            catch (VeriStandException exception)
            {
                Console.WriteLine("Caught VeriStandException with code {0} ({1})", exception.Code, new Error(exception.Code));
            }

            var data = new DataArray();
            // Values are stored column by column: Dim becomes [2, 3] and Value becomes [1, 4, 2,
            // 5, 3, 6].
            data.FromMatrix(new double[,] { { 1, 2, 3 }, { 4, 5, 6 } });
            // Reads Value back column by column, so matrix[1, 0..2] is 4, 5, 6 again.
            double[,] matrix = data.ToMatrix();
            Console.WriteLine("DataArray {0}x{1}, stored as [{2}], row 2 is {3} {4} {5}",
                data.Dim[0], data.Dim[1], string.Join(", ", data.Value), matrix[1, 0], matrix[1, 1], matrix[1, 2]);

            string[] parts = StringArrayToNodePathUtils.NodePathToStringArray("Targets/Controller//1/Aliases");
            Console.WriteLine("Node path parts: {0}", string.Join(" | ", parts));
            Console.WriteLine("Joined again: {0}", StringArrayToNodePathUtils.PathArrayToString(parts));
        }
    }
}
