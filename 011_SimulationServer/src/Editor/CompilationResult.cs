/*
 * Holds the outcome of a compilation as a serializable record: a flag that starts false and a list
 * of error messages, filled one at a time or from every error in a CompilerResults.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

namespace SimulationServer.Editor
{

    [Serializable]
    public class CompilationResult
    {

        public bool IsCompiled { get; set; }
        public List<string> ErrorText { get; set; }

        public CompilationResult()
        {
            IsCompiled = false;
            ErrorText = new List<string>();
        }

        public void AddErrorText(string text)
        {
            ErrorText.Add(text);
        }

        public void AddErrorText(CompilerResults cr)
        {
            foreach (CompilerError e in cr.Errors)
                AddErrorText(e.ErrorText);
        }

        /// <summary>
        /// Each message gets its own trailing newline, so an empty list yields an empty string.
        /// </summary>
        public override string ToString()
        {
            string s = System.String.Empty;
            foreach (string e in ErrorText)
                s += e + Environment.NewLine;
            return s;
        }

    }

}
